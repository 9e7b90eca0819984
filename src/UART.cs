/*
 * Decodes asynchronous serial characters from one line, finding each start edge and reading every
 * bit at its middle. The bit width in samples is CurrentFreq divided by BaudRate and is kept
 * fractional, so bit positions don't drift across a character. Good characters go as data fields
 * into a single frame object, which is added as one result only if at least one character decoded.
 * A framing error skips that character, and running out of samples stops the decode.
 */
using System.Collections.Generic;
using System.IO.Ports;

namespace DeCoderLibrary
{
    /// <summary>
    /// UART 解码：TX 为 pDcompress01，每个字符一个 LIN_RESULT_DETAILED_DATAFIELD
    /// </summary>
    public class UART : Decoding
    {
        private List<byte> m_line;
        private double m_bitWidth;      //每个比特位的采样点数，保留小数

        /*字符开始后 _bits 个比特位处的采样位置*/
        private int Pos(int _start, double _bits)
        {
            // Truncates toward zero: with a width of 104.1667, 1.5 bits from a start at 1000 is
            // sample 1156.
            return _start + (int)(_bits * m_bitWidth);
        }

        /*比特位中间的电平，超出数据返回 -1*/
        private int Level(int _start, double _bits)
        {
            int _pos = Pos(_start, _bits + 0.5);
            return (_pos < m_line.Count) ? m_line[_pos] : -1;
        }

        public override void _DecodAction()
        {
            if (null == m_decod) return;
            UartParam1 _param = m_UartParam;
            // Nothing is decoded while baud rate, sample rate or data bits is zero or negative,
            // which also keeps the division below finite.
            if (_param.BaudRate <= 0 || _param.CurrentFreq <= 0 || _param.DataBits <= 0) return;
            m_line = m_decod.pDcompress01.ToDigitals;
            m_bitWidth = (double)_param.CurrentFreq / _param.BaudRate;
            // PotentialEnergy 0 means the line idles high and the start bit is 0; any other value
            // means the line idles low.
            byte _idle = (byte)(0 == _param.PotentialEnergy ? 1 : 0);
            // Counts the start bit, the data bits and an optional parity bit; parity is skipped
            // but not checked. E.g. 8 data bits with no parity gives 9.
            int _frameBits = 1 + _param.DataBits + (Parity.None == _param.Parity ? 0 : 1);
            // 停止位：1.5 或 2，其余按 1 位
            double _stopBits = (StopBits.Two == _param.StopBits) ? 2 : ((StopBits.OnePointFive == _param.StopBits) ? 1.5 : 1);
            LIN_RESULT_DETAILED _detailed = new LIN_RESULT_DETAILED();
            int _idleStart = 0;
            int i = 1;
            while (i < m_line.Count)
            {
                // A start edge is an idle sample followed by a non-idle one.
                if (m_line[i - 1] != _idle || m_line[i] == _idle)
                {
                    i++;
                    continue;
                }
                int _start = i;
                // 起始位中间不是起始电平：毛刺
                if (Level(_start, 0) == _idle)
                {
                    i++;
                    continue;
                }
                int _val = 0;
                bool _bEnd = false;
                // BitSor 0 puts the first bit in position 0 (LSB first); otherwise bits shift in
                // MSB first.
                for (int b = 0; b < _param.DataBits; b++)
                {
                    int _bit = Level(_start, 1 + b);
                    _bEnd |= (_bit < 0);
                    if (0 == _param.BitSor)
                        _val |= (_bit & 1) << b;
                    else
                        _val = (_val << 1) | (_bit & 1);
                }
                int _stop1 = Level(_start, _frameBits);
                // For two stop bits, the second is read at its own middle; for 1.5, the check
                // lands half a bit after the first stop bit's middle.
                int _stop2 = (_stopBits > 1) ? Level(_start, _frameBits + _stopBits - 1) : _stop1;
                if (_bEnd || _stop1 < 0 || _stop2 < 0)
                {
                    // A character cut off by the end of the data ends the decode; the characters
                    // before it are kept.
                    break;
                }
                // 停止位不是空闲电平：帧错误，不保存
                if (_stop1 != _idle || _stop2 != _idle)
                {
                    // The search restarts one sample after the false start edge.
                    i = _start + 1;
                    continue;
                }
                // 反相线路 (PotentialEnergy 1) 的数据位也反相
                if ((1 == _param.DatabitsInvert) != (0 == _idle))
                {
                    // Inverts when exactly one of DatabitsInvert 1 or an idle-low line holds, so
                    // the two cancel. Only DataBits bits are kept: with 5 data bits, 0x1A becomes
                    // 0x05.
                    _val = ~_val & ((1 << _param.DataBits) - 1);
                }
                LIN_RESULT_DETAILED_DATAFIELD _field = new LIN_RESULT_DETAILED_DATAFIELD();
                _field.InterByteSpace_Data_s = _idleStart;
                _field.InterByteSpace_Data_e = _start;
                _field.DataField_s_s = _start;
                _field.DataField_s_e = Pos(_start, 1);
                _field.DataField_Data_s = _field.DataField_s_e;
                // The data span also covers the parity bit.
                _field.DataField_Data_e = Pos(_start, _frameBits);
                _field.DataField_Data = _val;
                _field.DataField_Data_Stop_s = _field.DataField_Data_e;
                _field.DataField_Data_Stop_e = Pos(_start, _frameBits + _stopBits);
                _detailed.DataFields.Add(_field);
                _idleStart = _field.DataField_Data_Stop_e;
                // The next search starts at the middle of the first stop bit, past the data but
                // before any possible next start edge.
                i = Pos(_start, _frameBits + 0.5);
            }
            if (_detailed.DataFields.Count > 0)
            {
                LIN_RESULT _result = new LIN_RESULT();
                _result.IdecodChannelsNoodle_Name = IdecodChannelName.chA;
                _result.IdecodChannelsNoodle_Type = IdecodChannelType.digital;
                _result.Ilin_Result.Add(_detailed);
                m_decod.m_Result.lin_result_1.Add(_result);
            }
        }
    }
}
