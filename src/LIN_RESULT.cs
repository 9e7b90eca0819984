/*
 * Describes LIN-style frame results per channel; the UART and I2C decoders also store their bytes
 * in these types. Each field keeps start and end sample positions as an _s and _e pair, pixel
 * positions as an _nXpx pair, an on-screen flag and, where it has one, a value. A LIN_RESULT names
 * one channel and lists frames; a frame holds the header fields and a list of data bytes.
 */
using System.Collections.Generic;

namespace DeCoderLibrary
{
    /*一个通道的LIN解码结果*/
    public class LIN_RESULT
    {
        public IdecodChannelName IdecodChannelsNoodle_Name;
        public IdecodChannelType IdecodChannelsNoodle_Type;
        public byte bthreshold;
        /// <summary>
        /// UART adds one entry holding every character, while I2C adds one entry per transfer.
        /// </summary>
        public List<LIN_RESULT_DETAILED> Ilin_Result = new List<LIN_RESULT_DETAILED>();
    }

    /*一帧：各字段的开始、结束采样位置、值与屏幕像素*/
    public class LIN_RESULT_DETAILED
    {
        public int break_Field_s, break_Field_e;
        public float break_Field_nXpx_s, break_Field_nXpx_e;
        public bool break_Field_IsScreenPx;
        public int break_Delimiter_s, break_Delimiter_e;
        public float break_Delimiter_nXpx_s, break_Delimiter_nXpx_e;
        public bool break_Delimiter_IsScreenPx;
        public int SyncByteField_s, SyncByteField_s_e, SyncByteField_Data;
        public float SyncByteField_nXpx_s, SyncByteField_nXpx_e;
        public bool SyncByteField_IsScreenPx;
        public int SyncByteField_Stop_s, SyncByteField_Stop_e;
        public float SyncByteField_Stop_nXpx_s, SyncByteField_Stop_nXpx_e;
        public bool SyncByteField_Stop_IsScreenPx;
        public int InterByteSpace1_s, InterByteSpace1_e;
        public float InterByteSpace1_nXpx_s, InterByteSpace1_nXpx_e;
        public bool InterByteSpace1_IsScreenPx;
        public int FrameId_Start_s, FrameId_Start_e;
        public float FrameId_Start_nXpx_s, FrameId_Start_nXpx_e;
        public bool FrameId_Start_IsScreenPx;
        public int FrameId_s, FrameId_e, FrameId_Data;
        public float FrameId_nXpx_s, FrameId_nXpx_e;
        public bool FrameId_IsScreenPx;
        public int FrameId_P0_s, FrameId_P0_e, FrameId_P0_Data;
        public float FrameId_P0_nXpx_s, FrameId_P0_nXpx_e;
        public bool FrameId_P0_IsScreenPx;
        public int FrameId_P1_s, FrameId_P1_e, FrameId_P1_Data;
        public float FrameId_P1_nXpx_s, FrameId_P1_nXpx_e;
        public bool FrameId_P1_IsScreenPx;
        public int FrameId_Stop_s, FrameId_Stop_e;
        public float FrameId_Stop_nXpx_s, FrameId_Stop_nXpx_e;
        public bool FrameId_Stop_IsScreenPx;
        /// <summary>
        /// This list is the only part UART and I2C fill: one entry per character or byte, with the
        /// header fields and all pixel fields left at their defaults.
        /// </summary>
        public List<LIN_RESULT_DETAILED_DATAFIELD> DataFields = new List<LIN_RESULT_DETAILED_DATAFIELD>();
    }

    /*一个数据字节*/
    public class LIN_RESULT_DETAILED_DATAFIELD
    {
        /// <summary>
        /// The idle gap before the byte; UART fills it from the end of the previous character's
        /// stop bits, or from sample 0 for the first character.
        /// </summary>
        public int InterByteSpace_Data_s, InterByteSpace_Data_e;
        public float InterByteSpace_Data_nXpx_s, InterByteSpace_Data_nXpx_e;
        public bool InterByteSpace_Data_IsScreenPx;
        public int DataField_s_s, DataField_s_e;
        public float DataField_s_nXpx_s, DataField_s_nXpx_e;
        public bool DataField_s_IsScreenPx;
        public int DataField_Data_s, DataField_Data_e, DataField_Data;
        public float DataField_Data_nXpx_s, DataField_Data_nXpx_e;
        public bool DataField_Data_IsScreenPx;
        /// <summary>
        /// The stop bits for UART, and the acknowledge clock for I2C.
        /// </summary>
        public int DataField_Data_Stop_s, DataField_Data_Stop_e;
        public float DataField_Data_Stop_nXpx_s, DataField_Data_Stop_nXpx_e;
        public bool DataField_Data_Stop_IsScreenPx;
    }
}
