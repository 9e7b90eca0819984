/*
 * Decodes I2C from a clock line and a data line without a bus object, walking both lines sample by
 * sample. Levels are XORed with PotentialEnergy, so a value of 1 inverts both lines. SDA changing
 * while SCL stays high opens a transfer (falling SDA) or closes it (rising SDA). Inside a
 * transfer, each SCL rising edge shifts in one data bit, and the ninth edge writes the byte as a
 * data field. Fall turns clock positions into end positions for those fields.
 */
using System.Collections.Generic;

namespace DeCoderLibrary
{
    /// <summary>
    /// I2C 解码：SCL 为 pDcompress01，SDA 为 pDcompress11；
    /// 每次传输（START 到 STOP 或下一个 START）一个 LIN_RESULT_DETAILED，每个字节一个数据域
    /// </summary>
    public class I2C : Decoding
    {
        private List<byte> m_scl;

        /*时钟 _rise 之后的下降沿*/
        private int Fall(int _rise)
        {
            // Returns the first index at or after _rise where the normalized clock is low, or
            // m_scl.Count if the clock never falls.
            int k = _rise;
            while (k < m_scl.Count && 0 != (m_scl[k] ^ m_IicParam.PotentialEnergy)) k++;
            return k;
        }

        public override void _DecodAction()
        {
            if (null == m_decod) return;
            m_scl = m_decod.pDcompress01.ToDigitals;
            List<byte> _sda = m_decod.pDcompress11.ToDigitals;
            // Only samples present on both lines are walked.
            int _count = System.Math.Min(m_scl.Count, _sda.Count);
            LIN_RESULT _result = new LIN_RESULT();
            _result.IdecodChannelsNoodle_Name = IdecodChannelName.chB;
            _result.IdecodChannelsNoodle_Type = IdecodChannelType.digital;
            LIN_RESULT_DETAILED _transfer = null;
            int _bits = 0;
            int _val = 0;
            int _start = 0;             //START 条件的位置
            int _firstClock = 0;        //字节第一个时钟
            int _lastClock = 0;         //字节第八个时钟
            for (int k = 1; k < _count; k++)
            {
                int _sclPrev = m_scl[k - 1] ^ m_IicParam.PotentialEnergy;
                int _sclNow = m_scl[k] ^ m_IicParam.PotentialEnergy;
                int _sdaPrev = _sda[k - 1] ^ m_IicParam.PotentialEnergy;
                int _sdaNow = _sda[k] ^ m_IicParam.PotentialEnergy;
                // This check runs before the clock-edge check, so one sample can't count both as a
                // START or STOP and as a clock bit.
                if (1 == _sclPrev && 1 == _sclNow && _sdaPrev != _sdaNow)
                {
                    // SCL 高时 SDA 变化：下降为 START，上升为 STOP；未完成的字节不保存
                    if (null != _transfer && _transfer.DataFields.Count > 0)
                    {
                        _result.Ilin_Result.Add(_transfer);
                    }
                    // A repeated START saves the previous transfer and opens a new one. A STOP
                    // leaves _transfer null, so clock edges are ignored until the next START. A
                    // transfer still open when the data ends is never saved.
                    _transfer = (0 == _sdaNow) ? new LIN_RESULT_DETAILED() : null;
                    _start = k;
                    _bits = 0;
                    _val = 0;
                }
                else if (null != _transfer && 0 == _sclPrev && 1 == _sclNow)
                {
                    _bits++;
                    if (1 == _bits) _firstClock = k;
                    if (_bits <= 8)
                    {
                        _lastClock = k;
                        // BitSor 0 shifts bits in MSB first; otherwise bit n goes to position n -
                        // 1, LSB first. For bits 1,0,1,0,0,0,0,1, MSB first gives 0xA1 and LSB
                        // first gives 0x85.
                        if (0 == m_IicParam.BitSor)
                            _val = (_val << 1) | _sdaNow;
                        else
                            _val |= _sdaNow << (_bits - 1);
                        continue;
                    }
                    // Reached on the ninth clock, the acknowledge bit, whose position becomes the
                    // field's stop span; its level isn't stored.
                    LIN_RESULT_DETAILED_DATAFIELD _field = new LIN_RESULT_DETAILED_DATAFIELD();
                    // The first byte's start span runs from the START condition; later bytes'
                    // start spans run from their first clock.
                    if (0 == _transfer.DataFields.Count)
                    {
                        _field.DataField_s_s = _start;
                        _field.DataField_s_e = Fall(_start);
                    }
                    else
                    {
                        _field.DataField_s_s = _firstClock;
                        _field.DataField_s_e = Fall(_firstClock);
                    }
                    // DatabitsInvert 1 stores the complement limited to 8 bits, e.g. 0xA1 becomes
                    // 0x5E.
                    _field.DataField_Data = (1 == m_IicParam.DatabitsInvert) ? (~_val & 0xFF) : _val;
                    _field.DataField_Data_s = _firstClock;
                    _field.DataField_Data_e = Fall(_lastClock);
                    _field.DataField_Data_Stop_s = k;
                    _field.DataField_Data_Stop_e = Fall(k);
                    _transfer.DataFields.Add(_field);
                    _bits = 0;
                    _val = 0;
                }
            }
            // A capture with no completed transfer adds nothing to lin_result_1.
            if (_result.Ilin_Result.Count > 0)
            {
                m_decod.m_Result.lin_result_1.Add(_result);
            }
        }
    }
}
