namespace DeCoderLibrary
{
    public class SPIParam1
    {
        /// <summary>
        /// CLK, MOSI, MISO and CS hold channel indexes, not sample values. CSpolarity, CPOL, CPHA
        /// and BitOrder are meant to be 0 or 1, but nothing here enforces that.
        /// </summary>
        public int CLK; /* 时钟索引 */
        public int MOSI; /* MOSI索引 */
        public int MISO; /* MISO索引 */
        public int CS; /* CS索引 */
        public byte CSpolarity; /* CS极性 0：低电平 1：高电平 */
        public byte CPOL; /* 极性0：一开始时钟为低电平  1：一开始时钟为高电平 */
        public byte CPHA; /* 相位 0：第一个边沿采样 1：第二个边沿采样  */
        public byte BitOrder; /* 数据位顺序 0：MSB 1：LSB */
        public int Wordsize; /* 数据位的个数 */
        public bool StartFrom; /* 是否从头开始解码 */
    }

}
