namespace DeCoderLibrary
{
  public class dpubGloble
  {
    public enum DecodingMode
    {
      /// <summary>
      /// None is 0, so it is the default of an unassigned DecodingMode.
      /// </summary>
      None,
      I2C,
      UART,
      CAN,
      SPI,
      LIN
    };
    //OSC 800 系列
    public enum OSCSeries
    {
      OSC_482,
      OSC_802_A02_2002_H02
    };
    //OSC 片体显示
    public enum dOSC482 
    {
      /// <summary>
      /// The analog codes CH1 to CH4 are each a single separate bit, from 0x10 to 0x80.
      /// </summary>
      ch1 = 0x10,                   // CH1 通道
      ch2 = 0x20,                   // CH2 通道
      ch3 = 0x40,                   // CH3 通道
      ch4 = 0x80,                   // CH4 通道
      /// <summary>
      /// Channels five to eight share the value 0x00, so converting 0x00 back to this enum cannot
      /// tell them apart, and ToString gives only one of their names.
      /// </summary>
      ch5 = 0x00,                   // CH5 通道
      ch6 = 0x00,                   // CH6 通道
      ch7 = 0x00,                   // CH7 通道
      ch8 = 0x00,                   // CH8 通道
    };
    public enum dOSC482d
    {
      /// <summary>
      /// The digital codes run 0x04 to 0x07 in sequence rather than as separate bits.
      /// </summary>
      ch1 = 0x04,                   // D1 通道
      ch2 = 0x05,                   // D2 通道
      ch3 = 0x06,                   // D3 通道
      ch4 = 0x07,                   // D4 通道
      ch5 = 0x00,                   // 未知通道
      ch6 = 0x00,                   // 未知通道
      ch7 = 0x00,                   // 未知通道
      ch8 = 0x00,                   // 未知通道
    };


    public enum dOSC80X
    {
      ch1 = 0x10,               // CH1 通道
      ch2 = 0x20,               // CH2 通道
      ch3 = 0x40,               // CH3 通道
      ch4 = 0x80,               // CH4 通道
      /// <summary>
      /// 0x04 and 0x08 fall below the CH1 to CH4 bits, and 0x04 equals the D1 code, so a raw code
      /// is ambiguous without its channel type.
      /// </summary>
      ch5 = 0x04,               // 未知通道
      ch6 = 0x08,               // 未知通道
      ch7 = 0x00,               // 未知通道
      ch8 = 0x00,               // 未知通道
    };
    public enum dOSC80Xd
    {
      ch1 = 0x04,               // D1 通道
      ch2 = 0x05,               // D2 通道
      ch3 = 0x06,               // D3 通道
      ch4 = 0x07,               // D4 通道
      ch5 = 0x02,               // 未知通道
      ch6 = 0x03,               // 未知通道
      ch7 = 0x00,               // 未知通道
      ch8 = 0x00,               // 未知通道
    };
    public enum dpubchannelType
    {
      Analog,
      digital
    };
  };
}
