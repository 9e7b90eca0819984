/*
 * Bundles one decode job: the settings, twelve probe lines and the result store that every
 * Decoding subclass appends to. pDcompress01 to 06 belong to channel 0 and pDcompress11 to 16 to
 * channel 1; SPI indexes them 0 to 11 in that order.
 */
namespace DeCoderLibrary
{
    //解码设置
    public class DecodParam
    {
        public int nXpx_bufferStart;                //缓冲区开始
        public int nXpx_bufferEnd;                  //缓冲区结束
        public float nXpx_screen_1Px = 1;           //每个采样点的像素
        public dpubGloble.dpubchannelType cTypech0; //通道0类型
        public dpubGloble.dpubchannelType cTypech1; //通道1类型
        public dpubGloble.OSCSeries series;         //示波器系列
        public byte bchannelch0;                    //通道0的数字线
        public byte bchannelch1;                    //通道1的数字线
        public bool nP_bGlitch;                     //是否去毛刺
        /// <summary>
        /// Read together with nP_bGlitch by the bus glitch alignment step of CAN and LIN decodes.
        /// </summary>
        public int nP_GlitchWid = 1;                //毛刺宽度
        public int nP_ThresholdNum;                 //位宽容差
        public int nP_ThresholdNumplus;             //位宽附加容差
        public int nP_FilterBitMinWidth;            //过滤最小位宽
        public int nP_FilterLeastAppear;            //过滤最少出现次数
    }

    //解码上下文：设置、各探针线数据与结果
    public class Decodrsd
    {
        public DecodParam m_Param = new DecodParam();
        public pdpubDATACOMPRESS pDcompress01 = new pdpubDATACOMPRESS();     //通道0
        public pdpubDATACOMPRESS pDcompress02 = new pdpubDATACOMPRESS();
        public pdpubDATACOMPRESS pDcompress03 = new pdpubDATACOMPRESS();
        public pdpubDATACOMPRESS pDcompress04 = new pdpubDATACOMPRESS();
        public pdpubDATACOMPRESS pDcompress05 = new pdpubDATACOMPRESS();
        public pdpubDATACOMPRESS pDcompress06 = new pdpubDATACOMPRESS();
        public pdpubDATACOMPRESS pDcompress11 = new pdpubDATACOMPRESS();     //通道1
        public pdpubDATACOMPRESS pDcompress12 = new pdpubDATACOMPRESS();
        public pdpubDATACOMPRESS pDcompress13 = new pdpubDATACOMPRESS();
        public pdpubDATACOMPRESS pDcompress14 = new pdpubDATACOMPRESS();
        public pdpubDATACOMPRESS pDcompress15 = new pdpubDATACOMPRESS();
        public pdpubDATACOMPRESS pDcompress16 = new pdpubDATACOMPRESS();
        /// <summary>
        /// Decoders only add to these lists, so results from repeated runs on one context pile up
        /// unless the caller clears them.
        /// </summary>
        public RESULT m_Result = new RESULT();                                //解码结果
    }
}
