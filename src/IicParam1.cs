/*
 * Plain holder of three byte-sized decoding settings with no behavior.
 */
namespace DeCoderLibrary
{
    public class IicParam1
    {
        public byte BitSor;            /* 计算位组成，大小端 */
        public byte PotentialEnergy;     /* TXD电平 */
        public byte DatabitsInvert;      /* 数据位求反 */
    }
}
