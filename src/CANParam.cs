namespace DeCoderLibrary
{
    /// <summary>
    /// Plain holder of CAN decode options, each stored as a single byte.
    /// </summary>
    public class CANParam
    {
        public byte SdLine;             /* 信号线，高低 */
        public byte DataType;           /* 数据类型，Toty */
        public byte LinkMode_s;         /* 连接模式 暂时单线 */
        public byte LinkMode_d;         /* 连接模式 暂时单线 */
        public byte IdPenaltyZone;      /* 扩展标识符掩码 默认标准模式11位ID*/
    }

}
