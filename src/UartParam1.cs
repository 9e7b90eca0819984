using System.IO.Ports;

namespace DeCoderLibrary
{
    /// <summary>
    /// Plain holder of UART frame settings; the Parity and StopBits types come from
    /// System.IO.Ports.
    /// </summary>
    public class UartParam1
    {
        public int BaudRate;            //波特率
        public int DataBits;            //数据位
        public Parity Parity;           //校验位
        public StopBits StopBits;       //停止位
        public byte BitSor;            /* 计算位组成，大小端 */
        public byte PotentialEnergy;     /* TXD电平 */
        public byte DatabitsInvert;      /* 数据位求反 */
        public int CurrentFreq;          //采样频率 Hz

    }
}
