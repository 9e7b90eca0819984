/*
 * Data holders for the logic-analyser decoders. pdpubGlitch describes one run of samples at a
 * single level, with its sample count, its start and end positions and its pixel span on screen.
 * dpubDATACOMPRESS adds per-run decoding state: frame ownership, corrected count, bit width and
 * fill flag. pdpubDATACOMPRESS holds everything for one probe line: the raw sample bytes, parallel
 * run lists, key/value pair lists with a matching boolean per list, and a reset for the queue
 * lists.
 */
using System.Collections.Generic;

namespace DeCoderLibrary
{
    //毛刺
    public class pdpubGlitch
    {
        public byte data;               //电平
        public int count;               //采样点数
        public int dis_s;               //开始位置
        public int dis_e;               //结束位置
        public bool IsScreenPx;         //是否在屏幕内
        public float nXpx_s;            //屏幕开始像素
        public float nXpx_e;            //屏幕结束像素
    }

    //压缩数据（同电平的一段）
    public class dpubDATACOMPRESS : pdpubGlitch
    {
        public bool IsOwner;            //已属于某一帧
        public int AmendCnt;            //校正后的采样点数
        public int BitWidth;            //比特位数
        public bool BitFill;            //填充位
    }

    //一根探针线的数据
    public class pdpubDATACOMPRESS
    {
        /// <summary>
        /// Raw samples for this probe, one byte per sample; the bus tests fill it directly before
        /// decoding.
        /// </summary>
        public List<byte> ToDigitals = new List<byte>();
        public List<byte> ToDigitalsMQ = new List<byte>();
        public List<byte> ToDigitalsMQ_ = new List<byte>();
        public List<dpubDATACOMPRESS> Dcompress = new List<dpubDATACOMPRESS>();
        public List<dpubDATACOMPRESS> DcompressMQ = new List<dpubDATACOMPRESS>();
        public List<dpubDATACOMPRESS> DcompressMQ_ = new List<dpubDATACOMPRESS>();
        public List<dpubDATACOMPRESS> DcompressInfo = new List<dpubDATACOMPRESS>();
        public List<dpubDATACOMPRESS> DcompressInfo_ = new List<dpubDATACOMPRESS>();
        public List<KeyValuePair<int, int>> UntreatedKeyVals = new List<KeyValuePair<int, int>>();
        public List<KeyValuePair<int, int>> UntreatedKeyVals_1 = new List<KeyValuePair<int, int>>();
        public List<KeyValuePair<int, int>> UntreatedKeyVals_2 = new List<KeyValuePair<int, int>>();
        public List<KeyValuePair<int, int>> KeyVals = new List<KeyValuePair<int, int>>();
        public List<KeyValuePair<int, int>> KeyVals_1 = new List<KeyValuePair<int, int>>();
        public List<KeyValuePair<int, int>> KeyVals_2 = new List<KeyValuePair<int, int>>();
        public bool bUntreatedKeyVals;
        public bool bUntreatedKeyVals_1;
        public bool bUntreatedKeyVals_2;
        public bool bKeyVals;
        public bool bKeyVals_1;
        public bool bKeyVals_2;

        /*清空预处理队列*/
        public void init_MQ_info_Glitch()
        {
            // Only the MQ and Info lists are emptied; ToDigitals, Dcompress, every key/value list
            // and the boolean flags keep their contents across this call.
            ToDigitalsMQ.Clear();
            ToDigitalsMQ_.Clear();
            DcompressMQ.Clear();
            DcompressMQ_.Clear();
            DcompressInfo.Clear();
            DcompressInfo_.Clear();
        }
    }
}
