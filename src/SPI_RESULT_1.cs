namespace DeCoderLibrary
{
    //SPI 一个字
    public class SPI_RESULT_1
    {
    }
}
