/*
 * Holds one SPI word: its first and last clock sample and both data values.
 */
namespace DeCoderLibrary
{
    //SPI 一个字
    public class SPI_RESULT_1
    {
        public int word_start;          //字的第一个采样点
        public int word_end;            //字的最后一个采样点
        public int MOSI_val;
        public int MISO_val;
    }
}
