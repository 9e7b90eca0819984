/*
 * Carries the decoding mode plus the CAN and LIN settings handed to a bus decode.
 */
namespace DeCoderLibrary
{
    /*解码参数*/
    public class IdecodParams
    {
        public IdecodingMode IdecodParams_dMode = IdecodingMode.None;
        public CANParam IdecodParams_CANParam = new CANParam();
        public LINParam IdecodParams_LINParam = new LINParam();
    }
}
