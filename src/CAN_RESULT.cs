/*
 * Holds CAN decode output per channel: a CAN_RESULT names the channel and keeps data frames and
 * remote frames in separate lists. Each frame field is stored as a group of start and end sample
 * positions, a decoded value, start and end pixel positions and a flag for whether those pixels
 * are on screen. CAN_RESULT_1 inherits every remote-frame field and adds the data field, so a data
 * frame can be passed wherever a CAN_RESULT_2 is expected.
 */
using System.Collections.Generic;

namespace DeCoderLibrary
{
    /*一个通道的CAN解码结果*/
    public class CAN_RESULT
    {
        public IdecodChannelName IdecodChannelsNoodle_Name;
        public IdecodChannelType IdecodChannelsNoodle_Type;
        public byte bthreshold;
        /// <summary>
        /// Decoding.CAN appends these lists, channel after channel, into the context's can_result_1
        /// and can_result_2, so frames from chA and chB end up in one list each.
        /// </summary>
        public List<CAN_RESULT_1> CAN_Result_1 = new List<CAN_RESULT_1>();     //数据帧
        public List<CAN_RESULT_2> CAN_Result_2 = new List<CAN_RESULT_2>();     //远程帧
    }

    /*远程帧：各字段的开始、结束采样位置、值与屏幕像素*/
    public class CAN_RESULT_2
    {
        /// <summary>
        /// Picks which field groups apply: the std_ groups describe a standard frame and the ext_
        /// groups an extended one.
        /// </summary>
        public int standard_Or_extension;   //1 标准帧 2 扩展帧
        public int s_start, s_end, s_val;
        public float s_nXpx_s, s_nXpx_e;
        public bool s_IsScreenPx;
        public int identify_start, identify_end, identify_val;
        public float identify_nXpx_s, identify_nXpx_e;
        public bool identify_IsScreenPx;
        public int std_rtr_start, std_rtr_end, std_rtr_val;
        public float std_rtr_nXpx_s, std_rtr_nXpx_e;
        public bool std_rtr_IsScreenPx;
        public int std_ide_start, std_ide_end, std_ide_val;
        public float std_ide_nXpx_s, std_ide_nXpx_e;
        public bool std_ide_IsScreenPx;
        public int std_r0_statrt, std_r0_end, std_r0_val;
        public float std_r0_nXpx_s, std_r0_nXpx_e;
        public bool std_r0_IsScreenPx;
        public int std_dlc_start, std_dlc_end, std_dlc_val;
        public float std_dlc_nXpx_s, std_dlc_nXpx_e;
        public bool std_dlc_IsScreenPx;
        public int ext_srr_start, ext_srr_end, ext_srr_val;
        public float ext_srr_nXpx_s, ext_srr_nXpx_e;
        public bool ext_srr_IsScreenPx;
        public int ext_ide_start, ext_ide_end, ext_ide_val;
        public float ext_ide_nXpx_s, ext_ide_nXpx_e;
        public bool ext_ide_IsScreenPx;
        public int ext_id_entify_start, ext_id_entify_end, ext_id_entify_val;
        public float ext_id_nXpx_s, ext_id_nXpx_e;
        public bool ext_id_IsScreenPx;
        public int ext_rtr_start, ext_rtr_end, ext_rtr_val;
        public float ext_rtr_nXpx_s, ext_rtr_nXpx_e;
        public bool ext_rtr_IsScreenPx;
        public int ext_r1_start, ext_r1_end, ext_r1_val;
        public float ext_r1_nXpx_s, ext_r1_nXpx_e;
        public bool ext_r1_IsScreenPx;
        public int ext_r0_statrt, ext_r0_end, ext_r0_val;
        public float ext_r0_nXpx_s, ext_r0_nXpx_e;
        public bool ext_r0_IsScreenPx;
        public int ext_dlc_start, ext_dlc_end, ext_dlc_val;
        public float ext_dlc_nXpx_s, ext_dlc_nXpx_e;
        public bool ext_dlc_IsScreenPx;
        public int crcSequence_start, crcSequence_end, crcSequence_val;
        public float crcSequence_nXpx_s, crcSequence_nXpx_e;
        public bool crcSequence_IsScreenPx;
        public int crcBorder_start, crcBorder_end, crcBorder_val;
        public float crcBorder_nXpx_s, crcBorder_nXpx_e;
        public bool crcBorder_IsScreenPx;
        public int ackSlot_start, ackSlot_end, ackSlot_val;
        public float ackSlot_nXpx_s, ackSlot_nXpx_e;
        public bool ackSlot_IsScreenPx;
        public int ackBorder_start, ackBorder_end, ackBorder_val;
        public float ackBorder_nXpx_s, ackBorder_nXpx_e;
        public bool ackBorder_IsScreenPx;
        /// <summary>
        /// End of frame keeps only positions and has no value field.
        /// </summary>
        public int eof_start, eof_end;
        public float eof_nXpx_s, eof_nXpx_e;
        public bool eof_IsScreenPx;
    }

    /*数据帧：远程帧的字段加上数据段*/
    public class CAN_RESULT_1 : CAN_RESULT_2
    {
        public float ext_id_entify_nXpx_s, ext_id_entify_nXpx_e;
        public bool ext_id_entify_IsScreenPx;
        public int data_start, data_end;
        /// <summary>
        /// Holds the data values as a list, while data_start and data_end give one span for the
        /// whole data field.
        /// </summary>
        public List<int> data_val = new List<int>();
        public float data_nXpx_s, data_nXpx_e;
        public bool data_IsScreenPx;
    }
}
