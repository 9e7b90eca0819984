/*
 * Decodes SPI from four of the twelve probe lines, chosen by index. MOSI and MISO are sampled
 * together on one clock edge while chip select is at its active level. Bits collect into a word
 * until Wordsize bits have been read, and each full word is appended to spi_result_1. A change of
 * chip select drops a half-read word.
 */
using System.Collections.Generic;

namespace DeCoderLibrary
{
    /// <summary>
    /// SPI 解码：CLK、MOSI、MISO、CS 为探针线索引（pDcompress01…06, 11…16 依次为 0…11），
    /// 每个字一个 SPI_RESULT_1
    /// </summary>
    public class SPI : Decoding
    {
        public override void _DecodAction()
        {
            if (null == m_decod) return;
            SPIParam1 _param = m_SPIParam;
            List<byte>[] _lines = new List<byte>[] {
                m_decod.pDcompress01.ToDigitals, m_decod.pDcompress02.ToDigitals, m_decod.pDcompress03.ToDigitals,
                m_decod.pDcompress04.ToDigitals, m_decod.pDcompress05.ToDigitals, m_decod.pDcompress06.ToDigitals,
                m_decod.pDcompress11.ToDigitals, m_decod.pDcompress12.ToDigitals, m_decod.pDcompress13.ToDigitals,
                m_decod.pDcompress14.ToDigitals, m_decod.pDcompress15.ToDigitals, m_decod.pDcompress16.ToDigitals };
            // Each index must be 0 to 11, or the array access throws IndexOutOfRangeException.
            List<byte> _clk = _lines[_param.CLK];
            List<byte> _mosi = _lines[_param.MOSI];
            List<byte> _miso = _lines[_param.MISO];
            List<byte> _cs = _lines[_param.CS];
            int _count = System.Math.Min(System.Math.Min(_clk.Count, _cs.Count), System.Math.Min(_mosi.Count, _miso.Count));
            if (_param.Wordsize <= 0 || _count <= 0) return;
            // CPOL 与 CPHA 相同时在上升沿采样，否则在下降沿
            byte _edge = (byte)(_param.CPOL == _param.CPHA ? 1 : 0);
            // With StartFrom off, or with CS not active at sample 0, decoding waits for CS to
            // change to its active level.
            bool _bActive = _param.StartFrom && _cs[0] == _param.CSpolarity;
            int _bits = 0;
            SPI_RESULT_1 _word = null;
            for (int k = 1; k < _count; k++)
            {
                if (_cs[k] != _cs[k - 1])
                {
                    // CS 变化结束当前字，未满的字不保存
                    _bActive = (_cs[k] == _param.CSpolarity);
                    _bits = 0;
                }
                if (!_bActive || _clk[k] == _clk[k - 1] || _clk[k] != _edge)
                {
                    continue;
                }
                if (0 == _bits)
                {
                    _word = new SPI_RESULT_1();
                    _word.word_start = k;
                }
                // BitOrder 0 is MSB first; otherwise bit n goes to position n. With Wordsize 8 and
                // MOSI bits 1,1,0,0,0,0,0,0, MSB first gives 0xC0 and LSB first gives 0x03.
                if (0 == _param.BitOrder)
                {
                    _word.MOSI_val = (_word.MOSI_val << 1) | _mosi[k];
                    _word.MISO_val = (_word.MISO_val << 1) | _miso[k];
                }
                else
                {
                    _word.MOSI_val |= _mosi[k] << _bits;
                    _word.MISO_val |= _miso[k] << _bits;
                }
                _bits++;
                // word_end is the sample of the last counted edge, not the point where CS ends.
                if (_bits == _param.Wordsize)
                {
                    _word.word_end = k;
                    m_decod.m_Result.spi_result_1.Add(_word);
                    _bits = 0;
                }
            }
        }
    }
}
