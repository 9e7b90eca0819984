/*
 * Turns the captured samples held in a Decodrsd into run-length and bit-width data, then hands
 * them to a protocol decoder and starts it. A caller first passes the Decodrsd to _setpDecod, may
 * configure a decoder through _setParams, then calls _ExecuteDecoding. That call keeps or replaces
 * the Decoding subclass for the requested mode, runs the mode's preprocessing, resets the result
 * and starts the decode. For CAN, two sample streams are merged into per-sample levels, run-length
 * encoded by pretreatment and passed to dataAlignment. dataAlignment counts how often each run
 * length occurs and snaps runs to whole bits of the most frequent length. Other helpers map run
 * positions to screen pixels and split short glitch runs from data runs.
 */
namespace DeCoderLibrary
{
    using System;
    using System.Collections.Generic;

    public class Decod_process : dpubGloble
    {
        /// <summary>
        /// Starts as the base Decoding, which matches m_decodingMode None. NewDecoding replaces it
        /// with a new protocol subclass whenever the mode changes.
        /// </summary>
        Decoding m_decoding = new Decoding();           //解码类（全局）
        /// <summary>
        /// Shared working set of sample lists, parameters and results. It is set once by
        /// _setpDecod, and while it is null the methods that check IsNull return without doing
        /// anything.
        /// </summary>
        Decodrsd m_decod = null;
        /// <summary>
        /// Records which subclass m_decoding currently is, so NewDecoding can keep the existing
        /// instance and its parameters when the same mode is requested again.
        /// </summary>
        dpubGloble.DecodingMode m_decodingMode = dpubGloble.DecodingMode.None;

        /// <summary>
        /// Only the first call takes effect; later calls are ignored even if they pass a different
        /// object. The object is given to the decoder that exists now, and _ExecuteDecoding gives
        /// it again to any decoder created later by a mode change.
        /// </summary>
        public void _setpDecod(Decodrsd _decod)
        {
            if (m_decod == null)
            {
                m_decod = _decod;
                m_decoding._setpDecod(_decod);
            }
        }

        private bool IsNull()                   //判断是否实例化m_decod项
        {
            if (m_decod == null)
                return true;
            return false;
        }
        /// <summary>
        /// Fills nXpx_s, nXpx_e and IsScreenPx of each run by measuring its sample positions from
        /// nXpx_bufferStart and multiplying by nXpx_screen_1Px. A run that starts before the buffer
        /// start and ends after the buffer end matches none of the branches, so its pixel fields
        /// stay as they were.
        /// </summary>
        private void FunInlineToScreenPixel(List<dpubDATACOMPRESS> dpres)
        {
            int len = dpres.Count;
            int b = 0;
            int e = 0;
            int absolutePx = 0;             //绝对像素点

            for (int i = 0; i < len; ++i)
            {
                // Run lies inside the buffer window. Example: bufferStart 100, 2 pixels per sample
                // and a run from 110 to 120 gives nXpx_s 20 and nXpx_e 40.
                if (dpres[i].dis_s >= m_decod.m_Param.nXpx_bufferStart && dpres[i].dis_e <= m_decod.m_Param.nXpx_bufferEnd)
                {
                    b = dpres[i].dis_s;
                    e = dpres[i].dis_e;
                    absolutePx = b - m_decod.m_Param.nXpx_bufferStart;
                    dpres[i].nXpx_s = absolutePx * m_decod.m_Param.nXpx_screen_1Px;
                    absolutePx = e - m_decod.m_Param.nXpx_bufferStart;
                    dpres[i].nXpx_e = absolutePx * m_decod.m_Param.nXpx_screen_1Px;
                    dpres[i].IsScreenPx = true;
                }
                else if (dpres[i].dis_s < m_decod.m_Param.nXpx_bufferStart && dpres[i].dis_e <= m_decod.m_Param.nXpx_bufferEnd)
                {
                    // Run begins left of the window, so its start pixel is pinned to 0 and only
                    // its end is scaled.
                    b = 0;
                    e = dpres[i].dis_e;
                    dpres[i].nXpx_s = 0;
                    absolutePx = e - m_decod.m_Param.nXpx_bufferStart;
                    dpres[i].nXpx_e = absolutePx * m_decod.m_Param.nXpx_screen_1Px;
                    dpres[i].IsScreenPx = true;
                }
                else if (dpres[i].dis_s >= m_decod.m_Param.nXpx_bufferStart && dpres[i].dis_e > m_decod.m_Param.nXpx_bufferEnd)
                {
                    // Run ends right of the window, so its end is clamped to nXpx_bufferEnd before
                    // scaling. Example: end 900, 2 pixels per sample and a run from 850 to 950
                    // gives nXpx_e 1600.
                    b = dpres[i].dis_s;
                    e = m_decod.m_Param.nXpx_bufferEnd;
                    absolutePx = b - m_decod.m_Param.nXpx_bufferStart;
                    dpres[i].nXpx_s = absolutePx * m_decod.m_Param.nXpx_screen_1Px;
                    absolutePx = e - m_decod.m_Param.nXpx_bufferStart;
                    dpres[i].nXpx_e = absolutePx * m_decod.m_Param.nXpx_screen_1Px;
                    dpres[i].IsScreenPx = true;
                }
            }
        }

        /// <summary>
        /// Chooses which compressed run lists to convert to pixels, from the channel type and the
        /// device series. Channel 0 and channel 1 are handled one after the other, so both can be
        /// converted in a single call.
        /// </summary>
        private void BufferRectToPixel()        //将可视数据(缓冲区数据 局部数据)转像素
        {
            if (IsNull()) return;

            if (dpubchannelType.Analog == m_decod.m_Param.cTypech0)
            {
                if (m_decod.pDcompress01.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress01.Dcompress);       //模拟ch0
            }
            else if (dpubchannelType.digital == m_decod.m_Param.cTypech0)
            {
                // The bits are tested in the order 0x10, 0x20, 0x40, 0x80 within an else-if chain.
                // Only the first set bit picks a list: 01, 02, 03 or 04.
                if (OSCSeries.OSC_482 == m_decod.m_Param.series)
                {
                    if ((m_decod.m_Param.bchannelch0 & 0x10) != 0)     //数字通道0的00
                    {
                        if (m_decod.pDcompress01.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress01.Dcompress);       //ch0
                    }
                    else if ((m_decod.m_Param.bchannelch0 & 0x20) != 0)     //数字通道0的01
                    {
                        if (m_decod.pDcompress02.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress02.Dcompress);       //ch0
                    }
                    else if ((m_decod.m_Param.bchannelch0 & 0x40) != 0)     //数字通道0的02
                    {
                        if (m_decod.pDcompress03.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress03.Dcompress);       //ch0
                    }
                    else if ((m_decod.m_Param.bchannelch0 & 0x80) != 0)     //数字通道0的03
                    {
                        if (m_decod.pDcompress04.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress04.Dcompress);       //ch0
                    }
                }
                else if (OSCSeries.OSC_802_A02_2002_H02 == m_decod.m_Param.series)
                {
                    if ((m_decod.m_Param.bchannelch0 & 0x10) != 0)     //数字通道0的00
                    {
                        if (m_decod.pDcompress01.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress01.Dcompress);       //ch0
                    }
                    else if ((m_decod.m_Param.bchannelch0 & 0x20) != 0)     //数字通道0的01
                    {
                        if (m_decod.pDcompress02.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress02.Dcompress);       //ch0
                    }
                    else if ((m_decod.m_Param.bchannelch0 & 0x40) != 0)     //数字通道0的02
                    {
                        if (m_decod.pDcompress03.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress03.Dcompress);       //ch0
                    }
                    else if ((m_decod.m_Param.bchannelch0 & 0x80) != 0)     //数字通道0的03
                    {
                        if (m_decod.pDcompress04.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress04.Dcompress);       //ch0
                    }
                    else if ((m_decod.m_Param.bchannelch0 & 0x04) != 0)
                    {
                        // In this series, bits 0x04 and 0x08 select lists 05 and 06. They are
                        // tested only after the four upper bits are all clear.
                        if (m_decod.pDcompress05.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress05.Dcompress);       //ch0
                    }
                    else if ((m_decod.m_Param.bchannelch0 & 0x08) != 0)
                    {
                        if (m_decod.pDcompress06.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress06.Dcompress);       //ch0
                    }
                }
            }

            // Channel 1 uses lists 11 to 16 with the same bit order as channel 0. Each branch
            // returns at once, because nothing follows the channel 1 step.
            if (dpubchannelType.Analog == m_decod.m_Param.cTypech1)
            {
                if (m_decod.pDcompress11.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress11.Dcompress);//模拟ch1
                return;
            }
            else if (dpubchannelType.digital == m_decod.m_Param.cTypech1)
            {
                if (OSCSeries.OSC_482 == m_decod.m_Param.series)
                {
                    if ((m_decod.m_Param.bchannelch1 & 0x10) != 0)     //数字通道1的00
                    {
                        if (m_decod.pDcompress11.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress11.Dcompress);       //ch1
                        return;
                    }
                    else if ((m_decod.m_Param.bchannelch1 & 0x20) != 0)     //数字通道1的01
                    {
                        if (m_decod.pDcompress12.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress12.Dcompress);       //ch1
                        return;
                    }
                    else if ((m_decod.m_Param.bchannelch1 & 0x40) != 0)     //数字通道1的02
                    {
                        if (m_decod.pDcompress13.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress13.Dcompress);       //ch1
                        return;
                    }
                    else if ((m_decod.m_Param.bchannelch1 & 0x80) != 0)     //数字通道1的03
                    {
                        if (m_decod.pDcompress14.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress14.Dcompress);       //ch1
                        return;
                    }
                }
                else if (OSCSeries.OSC_802_A02_2002_H02 == m_decod.m_Param.series)
                {
                    if ((m_decod.m_Param.bchannelch1 & 0x10) != 0)     //数字通道1的00
                    {
                        if (m_decod.pDcompress11.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress11.Dcompress);       //ch1
                        return;
                    }
                    else if ((m_decod.m_Param.bchannelch1 & 0x20) != 0)     //数字通道1的01
                    {
                        if (m_decod.pDcompress12.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress12.Dcompress);       //ch1
                        return;
                    }
                    else if ((m_decod.m_Param.bchannelch1 & 0x40) != 0)     //数字通道1的02
                    {
                        if (m_decod.pDcompress13.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress13.Dcompress);       //ch1
                        return;
                    }
                    else if ((m_decod.m_Param.bchannelch1 & 0x80) != 0)     //数字通道1的03
                    {
                        if (m_decod.pDcompress14.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress14.Dcompress);       //ch1
                        return;
                    }
                    else if ((m_decod.m_Param.bchannelch1 & 0x04) != 0)
                    {
                        if (m_decod.pDcompress15.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress15.Dcompress);       //ch1
                        return;
                    }
                    else if ((m_decod.m_Param.bchannelch1 & 0x08) != 0)
                    {
                        if (m_decod.pDcompress16.Dcompress.Count > 0) FunInlineToScreenPixel(m_decod.pDcompress16.Dcompress);       //ch1
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// When nP_bGlitch is set, a run counts as a glitch if its sample count is at most
        /// nP_GlitchWid and is copied into a pdpubGlitch; longer runs are copied as data. Example:
        /// with width 2, runs of 1 and 2 samples are glitches and a run of 3 is data.
        /// </summary>
        private void FunInlineGlitch(pdpubDATACOMPRESS dpres)
        {
            int len = dpres.Dcompress.Count;
            int i = 0;
            if (m_decod.m_Param.nP_bGlitch)
            {
                i = 0;
                for (; i < len; ++i)
                {
                    if (dpres.Dcompress[i].count <= m_decod.m_Param.nP_GlitchWid)   //归零(毛刺)
                    {
                        // The glitch copy carries the level, count, positions and pixel fields,
                        // but not IsOwner, AmendCnt, BitWidth or BitFill.
                        pdpubGlitch info = new pdpubGlitch();
                        info.data = dpres.Dcompress[i].data;
                        info.count = dpres.Dcompress[i].count;
                        info.dis_s = dpres.Dcompress[i].dis_s;
                        info.dis_e = dpres.Dcompress[i].dis_e;
                        info.IsScreenPx = dpres.Dcompress[i].IsScreenPx;
                        info.nXpx_s = dpres.Dcompress[i].nXpx_s;
                        info.nXpx_e = dpres.Dcompress[i].nXpx_e;
                    }
                    else      //数据
                    {
                        dpubDATACOMPRESS dd = new dpubDATACOMPRESS();
                        dd.data = dpres.Dcompress[i].data;
                        dd.count = dpres.Dcompress[i].count;
                        dd.dis_s = dpres.Dcompress[i].dis_s;
                        dd.dis_e = dpres.Dcompress[i].dis_e;
                        dd.IsOwner = dpres.Dcompress[i].IsOwner;
                        dd.AmendCnt = dpres.Dcompress[i].AmendCnt;
                        dd.BitWidth = dpres.Dcompress[i].BitWidth;
                        dd.BitFill = dpres.Dcompress[i].BitFill;
                        dd.IsScreenPx = dpres.Dcompress[i].IsScreenPx;
                        dd.nXpx_s = dpres.Dcompress[i].nXpx_s;
                        dd.nXpx_e = dpres.Dcompress[i].nXpx_e;
                    }
                }
            }
            else
            {
                // With glitch detection off, every run is copied as data whatever its length.
                i = 0;
                for (; i < len; ++i)      //不执行毛刺解析
                {
                    dpubDATACOMPRESS dd = new dpubDATACOMPRESS();
                    dd.data = dpres.Dcompress[i].data;
                    dd.count = dpres.Dcompress[i].count;
                    dd.dis_s = dpres.Dcompress[i].dis_s;
                    dd.dis_e = dpres.Dcompress[i].dis_e;
                    dd.IsOwner = dpres.Dcompress[i].IsOwner;
                    dd.AmendCnt = dpres.Dcompress[i].AmendCnt;
                    dd.BitWidth = dpres.Dcompress[i].BitWidth;
                    dd.BitFill = dpres.Dcompress[i].BitFill;
                    dd.IsScreenPx = dpres.Dcompress[i].IsScreenPx;
                    dd.nXpx_s = dpres.Dcompress[i].nXpx_s;
                    dd.nXpx_e = dpres.Dcompress[i].nXpx_e;
                }
            }
        }
        /// <summary>
        /// Snaps each run to a whole number of bits, using as the one-bit reference the run length
        /// of the first entry of kvs. The callers sort kvs by occurrence count, highest first, and
        /// call this only when kvs is non-empty. The snapped sample count goes to AmendCnt and the
        /// number of bits to BitWidth.
        /// </summary>
        private void FunInlineFix(List<KeyValuePair<int, int>> kvs, List<dpubDATACOMPRESS> dpres)
        {
            int firstC = kvs[0].Value;    //第一出现的个数
            int maxCnt = 0;
            int Cnt = 0;
            int len = dpres.Count;
            int i = 0;
            // A run that falls in none of the tolerance bands below keeps its AmendCnt and
            // BitWidth unchanged; pretreatment creates runs with both set to 0.
            for (i = 0; i < len; ++i)
            {
                Cnt = dpres[i].count;
                if (Cnt == firstC)
                {
                    // An exact match is one bit, and its own count is kept as AmendCnt.
                    maxCnt = 1;     //位宽要搞成1
                    dpres[i].AmendCnt = Cnt;
                    dpres[i].BitWidth = maxCnt;
                }
                else if (Cnt < firstC)
                {
                    // A shorter run counts as one bit when it is short by at most nP_ThresholdNum
                    // plus nP_ThresholdNumplus. Example: reference 10, thresholds 2 and 1: counts
                    // 8 and 7 become one bit of 10 samples, while 6 is left untouched.
                    maxCnt = firstC - Cnt;
                    if (maxCnt <= m_decod.m_Param.nP_ThresholdNum)
                    {
                        maxCnt = 1;
                        dpres[i].AmendCnt = firstC;
                        dpres[i].BitWidth = maxCnt;
                    }
                    else if (maxCnt <= m_decod.m_Param.nP_ThresholdNum + m_decod.m_Param.nP_ThresholdNumplus)
                    {
                        maxCnt = 1;
                        dpres[i].AmendCnt = firstC;
                        dpres[i].BitWidth = maxCnt;
                    }
                }
                else if (Cnt > firstC)
                {
                    // Example with a reference of 10 and ThresholdNum 2: a count of 30 is 3 bits,
                    // a count of 31 or 32 rounds down to 3 bits with AmendCnt 30, and 28 or 29 rounds up.
                    maxCnt = Cnt % firstC;
                    if (maxCnt == 0)    //刚好为倍数
                    {
                        maxCnt = Cnt / firstC;
                        dpres[i].AmendCnt = Cnt;
                        dpres[i].BitWidth = maxCnt;
                    }
                    else if (maxCnt <= m_decod.m_Param.nP_ThresholdNum)
                    {
                        maxCnt = Cnt / firstC;
                        dpres[i].AmendCnt = maxCnt * firstC;
                        dpres[i].BitWidth = maxCnt;
                    }
                    else if ((maxCnt + m_decod.m_Param.nP_ThresholdNum) >= firstC)
                    {
                        maxCnt = Cnt / firstC + 1;
                        dpres[i].AmendCnt = maxCnt * firstC;
                        dpres[i].BitWidth = maxCnt;
                    }
                    else if ((maxCnt + m_decod.m_Param.nP_ThresholdNum + m_decod.m_Param.nP_ThresholdNumplus) >= firstC)
                    {
                        // Second tolerance band for rounding up. Example: reference 10, thresholds
                        // 2 and 1: a count of 37 leaves 7, and 7+2 is below 10 but 7+3 reaches 10,
                        // so the run becomes 4 bits with AmendCnt 40; a count of 36 matches no
                        // band.
                        maxCnt = Cnt / firstC + 1;
                        dpres[i].AmendCnt = maxCnt * firstC;
                        dpres[i].BitWidth = maxCnt;
                    }
                }
            }
        }
        /// <summary>
        /// Builds KeyVals from the run-length histogram in UntreatedKeyVals by dropping short
        /// lengths and rarely seen lengths. It then sets bKeyVals to say whether any length
        /// remained and, if one did, runs FunInlineFix on the runs.
        /// </summary>
        private void FunInlineFilter(pdpubDATACOMPRESS pDcompress)
        {
            pDcompress.KeyVals.Clear();
            int len = pDcompress.UntreatedKeyVals.Count;
            if (0 == len)
            {
                pDcompress.bKeyVals = false;
                return;
            }

            int i = 0;
            for (; i < len; ++i)
            {
                KeyValuePair<int, int> kv = pDcompress.UntreatedKeyVals[i];
                //过滤最小Bits : 通道(0,1)
                if (kv.Value > m_decod.m_Param.nP_FilterBitMinWidth)
                    pDcompress.KeyVals.Add(new KeyValuePair<int, int>(pDcompress.UntreatedKeyVals[i].Key, pDcompress.UntreatedKeyVals[i].Value));
            }

            len = pDcompress.KeyVals.Count;
            // Walks backwards so removing an entry does not shift the entries still to be checked.
            // Remove finds the right entry because each run length appears only once in the
            // histogram.
            i = len - 1;
            for (; i >= 0; --i)
            {
                //过滤最少出现的个数: 通道(2,3)
                if (pDcompress.KeyVals[i].Key <= m_decod.m_Param.nP_FilterLeastAppear)
                    pDcompress.KeyVals.Remove(pDcompress.KeyVals[i]);
            }

            len = pDcompress.KeyVals.Count;
            if (0 == len)
            {
                pDcompress.bKeyVals = false;
                return;
            }
            // Puts the most frequent length first, because FunInlineFix uses that entry as its
            // one-bit reference. List.Sort is not stable, so when two lengths share the top count,
            // which one comes first is not fixed.
            pDcompress.KeyVals.Sort((x, y) => y.Key.CompareTo(x.Key));
            pDcompress.bKeyVals = true;
            FunInlineFix(pDcompress.KeyVals, pDcompress.Dcompress);
        }
        /// <summary>
        /// Builds a histogram of run lengths in which Key is how many runs have that length and
        /// Value is the length. Example: counts 10, 10, 20, 10, 30 give (3,10), (1,20), (1,30). It
        /// returns false and clears the flag when there are no runs or only one distinct length,
        /// and in that case no bit widths are assigned.
        /// </summary>
        private bool FunInlineBitWidth(pdpubDATACOMPRESS pDcompress)
        {
            int len = pDcompress.Dcompress.Count;
            if (0 == len)
            {
                pDcompress.bUntreatedKeyVals = false;
                return false;
            }
            int key = 0, i = 0;
            int datbw = 0, idxKeyVals = -1;
            pDcompress.UntreatedKeyVals.Clear();
            for (i = 0; i < len; ++i)         //bitWidth计数 和 bitWidth值
            {
                key = 0;
                datbw = pDcompress.Dcompress[i].count;
                // A linear search by length, so the work grows with the number of runs times the
                // number of distinct lengths.
                idxKeyVals = pDcompress.UntreatedKeyVals.FindIndex(x => x.Value == datbw);
                if (-1 == idxKeyVals)
                {
                    key = 1;
                    pDcompress.UntreatedKeyVals.Add(new KeyValuePair<int, int>(key, datbw));
                }
                else
                {
                    datbw = pDcompress.UntreatedKeyVals[idxKeyVals].Value;
                    key = pDcompress.UntreatedKeyVals[idxKeyVals].Key + 1;
                    pDcompress.UntreatedKeyVals[idxKeyVals] = new KeyValuePair<int, int>(key, datbw);
                }
            }
            if (pDcompress.UntreatedKeyVals.Count <= 1)
            {
                pDcompress.bUntreatedKeyVals = false;
                return false;
            }
            pDcompress.UntreatedKeyVals.Sort((x, y) => y.Key.CompareTo(x.Key));
            FunInlineFilter(pDcompress);
            // Set even when the filter left KeyVals empty; bKeyVals is what shows whether any
            // width was assigned.
            pDcompress.bUntreatedKeyVals = true;
            return true;
        }
        /// <summary>
        /// The glitch split runs only after a successful width pass, that is, when the runs have at
        /// least two distinct lengths.
        /// </summary>
        private void dataAlignment(pdpubDATACOMPRESS pDcompress)
        {
            if (!FunInlineBitWidth(pDcompress)) return;           //位宽计算
            FunInlineGlitch(pDcompress);                //毛刺＋数据
        }
        /// <summary>
        /// Same filtering as the overload that takes a pdpubDATACOMPRESS, but it works on lists
        /// passed in. This lets the CAN path keep separate histogram sets for two derived streams.
        /// bKeyVals is written through ref.
        /// </summary>
        private void FunInlineFilter(List<KeyValuePair<int, int>> UntreatedKeyVals, ref bool bKeyVals, List<KeyValuePair<int, int>> KeyVals, List<dpubDATACOMPRESS> dcompress, List<dpubDATACOMPRESS> pdcompress)
        {
            KeyVals.Clear();
            int len = UntreatedKeyVals.Count;
            if (0 == len)
            {
                bKeyVals = false;
                return;
            }

            int i = 0;
            for (; i < len; ++i)
            {
                KeyValuePair<int, int> kv = UntreatedKeyVals[i];
                //过滤最小Bits : 通道(0,1)
                if (kv.Value > m_decod.m_Param.nP_FilterBitMinWidth)
                    KeyVals.Add(new KeyValuePair<int, int>(UntreatedKeyVals[i].Key, UntreatedKeyVals[i].Value));
            }

            len = KeyVals.Count;
            i = len - 1;
            for (; i >= 0; --i)
            {
                //过滤最少出现的个数: 通道(2,3)
                if (KeyVals[i].Key <= m_decod.m_Param.nP_FilterLeastAppear)
                    KeyVals.Remove(KeyVals[i]);
            }

            len = KeyVals.Count;
            if (0 == len)
            {
                bKeyVals = false;
                return;
            }
            KeyVals.Sort((x, y) => y.Key.CompareTo(x.Key));
            bKeyVals = true;
            FunInlineFix(KeyVals, dcompress);
        }
        /// <summary>
        /// Same histogram build as the overload that takes a pdpubDATACOMPRESS, working on the
        /// given run list and on histogram lists and flags passed in.
        /// </summary>
        private bool FunInlineBitWidth(List<dpubDATACOMPRESS> dcompress, List<dpubDATACOMPRESS> pdcompress, ref bool bUntreatedKeyVals, List<KeyValuePair<int, int>> UntreatedKeyVals, ref bool bKeyVals, List<KeyValuePair<int, int>> KeyVals)
        {
            int len = dcompress.Count;
            if (0 == len)
            {
                bUntreatedKeyVals = false;
                return false;
            }
            int key = 0, i = 0;
            int datbw = 0, idxKeyVals = -1;
            UntreatedKeyVals.Clear();
            for (i = 0; i < len; ++i)         //bitWidth计数 和 bitWidth值
            {
                key = 0;
                datbw = dcompress[i].count;
                idxKeyVals = UntreatedKeyVals.FindIndex(x => x.Value == datbw);
                if (-1 == idxKeyVals)
                {
                    key = 1;
                    UntreatedKeyVals.Add(new KeyValuePair<int, int>(key, datbw));
                }
                else
                {
                    datbw = UntreatedKeyVals[idxKeyVals].Value;
                    key = UntreatedKeyVals[idxKeyVals].Key + 1;
                    UntreatedKeyVals[idxKeyVals] = new KeyValuePair<int, int>(key, datbw);
                }
            }
            if (UntreatedKeyVals.Count <= 1)
            {
                bUntreatedKeyVals = false;
                return false;
            }
            UntreatedKeyVals.Sort((x, y) => y.Key.CompareTo(x.Key));

            FunInlineFilter(UntreatedKeyVals, ref bKeyVals, KeyVals, dcompress, pdcompress);
            bUntreatedKeyVals = true;
            return true;
        }
        /// <summary>
        /// Runs only the bit-width step, with no glitch split, and ignores whether that step
        /// succeeded.
        /// </summary>
        private void dataAlignment(List<dpubDATACOMPRESS> dcompress, List<dpubDATACOMPRESS> pdcompress, ref bool bUntreatedKeyVals, List<KeyValuePair<int, int>> UntreatedKeyVals, ref bool bKeyVals, List<KeyValuePair<int, int>> KeyVals)
        {
            FunInlineBitWidth(dcompress, pdcompress, ref bUntreatedKeyVals, UntreatedKeyVals, ref bKeyVals, KeyVals);           //位宽计算
        }
        /// <summary>
        /// Run-length encodes a sample sequence and appends one run per stretch of equal values to
        /// dcompress, without clearing it first. Interior runs store the first and last sample
        /// index. Example: 1,1,0,0,0,1 gives (1, count 2, 0 to 1), (0, count 3, 2 to 4), then a
        /// final run (1, count 1, from 5 to 6).
        /// </summary>
        private void pretreatment(List<Byte> digitals, List<dpubDATACOMPRESS> dcompress)
        {
            int clen = digitals.Count;
            // Level before any sample is read; together with the i != 0 test below, the first
            // sample only opens a run and emits nothing.
            byte cCurrent = 0x63;     //初始值
            byte cSample = 0;
            int cIndex = 0;
            int cps = 0;
            int cpe = 0;
            int i = 0;

            for (i = 0; i < clen; ++i)
            {
                cSample = digitals[i];
                if (cSample == cCurrent)
                {
                    cIndex += 1;
                    cpe = i;
                }
                else
                {
                    if (i != 0)     //第0个不处理
                    {
                        dpubDATACOMPRESS info = new dpubDATACOMPRESS();
                        info.IsOwner = false;
                        info.AmendCnt = 0;
                        info.BitWidth = 0;
                        info.BitFill = false;

                        info.IsScreenPx = false;
                        info.nXpx_s = 0;
                        info.nXpx_e = 0;

                        info.data = cCurrent;
                        info.count = cIndex;
                        info.dis_s = cps;
                        info.dis_e = cpe;
                        dcompress.Add(info);
                    }
                    cCurrent = cSample;
                    cIndex = 1;
                    cps = i;
                    cpe = i;
                }
            }

            // Emits the run still open after the loop. Here dis_e is the sequence length and not
            // the last index. On empty input this adds one run with count 0, positions 0 and the
            // starting level.
            dpubDATACOMPRESS dinfo = new dpubDATACOMPRESS();
            dinfo.IsOwner = false;
            dinfo.AmendCnt = 0;
            dinfo.BitWidth = 0;
            dinfo.BitFill = false;

            dinfo.IsScreenPx = false;
            dinfo.nXpx_s = 0;
            dinfo.nXpx_e = 0;

            dinfo.data = cCurrent;
            dinfo.count = cIndex;
            dinfo.dis_s = i - cIndex;
            dinfo.dis_e = i;
            dcompress.Add(dinfo);
        }

        #region 解码实例化

        /// <summary>
        /// Does nothing when the mode is unchanged, so an existing decoder keeps its parameters. On
        /// a mode change, a new decoder replaces the old one and the earlier parameters are lost. A
        /// value outside the six cases leaves both the decoder and m_decodingMode unchanged.
        /// </summary>
        private void NewDecoding(dpubGloble.DecodingMode _mode)
        {
            if (m_decodingMode == _mode) return;
            switch (_mode)
            {
                case dpubGloble.DecodingMode.None:
                    m_decoding = new Decoding();
                    m_decodingMode = dpubGloble.DecodingMode.None;
                    break;
                case dpubGloble.DecodingMode.UART:
                    m_decoding = new UART();
                    m_decodingMode = dpubGloble.DecodingMode.UART;
                    break;
                case dpubGloble.DecodingMode.I2C:
                    m_decoding = new I2C();
                    m_decodingMode = dpubGloble.DecodingMode.I2C;
                    break;
                case dpubGloble.DecodingMode.CAN:
                    m_decoding = new CAN();
                    m_decodingMode = dpubGloble.DecodingMode.CAN;
                    break;
                case dpubGloble.DecodingMode.LIN:
                    m_decoding = new LIN();
                    m_decodingMode = dpubGloble.DecodingMode.LIN;
                    break;
                case dpubGloble.DecodingMode.SPI:
                    m_decoding = new SPI();
                    m_decodingMode = dpubGloble.DecodingMode.SPI;
                    break;
            }
        }
        /// <summary>
        /// Switches the decoder to _mode before storing the parameters. Parameters must therefore
        /// be set with the same mode later given to _ExecuteDecoding, or that call will replace the
        /// decoder and drop them.
        /// </summary>
        public void _setParams(dpubGloble.DecodingMode _mode, int _index, Object _obj)
        {
            NewDecoding(_mode);
            m_decoding.setParams(_mode, _index, _obj);
        }
        #endregion

        #region 预处理************************************************************************************
        private void PretreatmentDecodingUART()
        {



        }
        private void PretreatmentDecodingIIC()
        {



        }
        private void PretreatmentDecodingLIN()
        {



        }
        private void PretreatmentDecodingSPI()
        {



        }
        /// <summary>
        /// Builds the level streams a CAN decode works on, from either one captured line (SdLine 1)
        /// or two (SdLine 2). The LinkMode values choose whether CANH, CANL or both are produced.
        /// </summary>
        private void PretreatmentDecodingCAN()
        {
            m_decoding.m_CANParam.SdLine = 2;
            if (1 == m_decoding.m_CANParam.SdLine)    //类型为1
            {
                int totalLen = 0;
                int i = 0;
                totalLen = m_decod.pDcompress01.Dcompress.Count;
                if (totalLen <= 0) return;

                // The single-line case works on the runs already stored in pDcompress01.Dcompress
                // and copies every field of each run into the output lists.
                m_decod.pDcompress01.init_MQ_info_Glitch();
                // Mode 1 fills both outputs: the flipped copy goes to DcompressMQ and the
                // unchanged copy to DcompressMQ_. Modes 2 and 3 fill DcompressMQ only, and any
                // other value adds nothing.
                if (1 == m_decoding.m_CANParam.LinkMode_s)        //显示模式
                {
                    i = 0;
                    for (; i < totalLen; ++i)
                    {
                        dpubDATACOMPRESS dpub = new dpubDATACOMPRESS();
                        // XOR with 0x01 flips the lowest bit, so a 0/1 level becomes its opposite
                        // while the timing fields stay the same.
                        dpub.data = (byte)(m_decod.pDcompress01.Dcompress[i].data ^ 0x01);   //CANH
                        dpub.count = m_decod.pDcompress01.Dcompress[i].count;
                        dpub.dis_s = m_decod.pDcompress01.Dcompress[i].dis_s;
                        dpub.dis_e = m_decod.pDcompress01.Dcompress[i].dis_e;
                        dpub.IsOwner = m_decod.pDcompress01.Dcompress[i].IsOwner;
                        dpub.AmendCnt = m_decod.pDcompress01.Dcompress[i].AmendCnt;
                        dpub.BitWidth = m_decod.pDcompress01.Dcompress[i].BitWidth;
                        dpub.BitFill = m_decod.pDcompress01.Dcompress[i].BitFill;
                        dpub.IsScreenPx = m_decod.pDcompress01.Dcompress[i].IsScreenPx;
                        dpub.nXpx_s = m_decod.pDcompress01.Dcompress[i].nXpx_s;
                        dpub.nXpx_e = m_decod.pDcompress01.Dcompress[i].nXpx_e;
                        m_decod.pDcompress01.DcompressMQ.Add(dpub);

                        dpubDATACOMPRESS dpub_ = new dpubDATACOMPRESS();
                        dpub_.data = m_decod.pDcompress01.Dcompress[i].data;    //CANL
                        dpub_.count = m_decod.pDcompress01.Dcompress[i].count;
                        dpub_.dis_s = m_decod.pDcompress01.Dcompress[i].dis_s;
                        dpub_.dis_e = m_decod.pDcompress01.Dcompress[i].dis_e;
                        dpub_.IsOwner = m_decod.pDcompress01.Dcompress[i].IsOwner;
                        dpub_.AmendCnt = m_decod.pDcompress01.Dcompress[i].AmendCnt;
                        dpub_.BitWidth = m_decod.pDcompress01.Dcompress[i].BitWidth;
                        dpub_.BitFill = m_decod.pDcompress01.Dcompress[i].BitFill;
                        dpub_.IsScreenPx = m_decod.pDcompress01.Dcompress[i].IsScreenPx;
                        dpub_.nXpx_s = m_decod.pDcompress01.Dcompress[i].nXpx_s;
                        dpub_.nXpx_e = m_decod.pDcompress01.Dcompress[i].nXpx_e;
                        m_decod.pDcompress01.DcompressMQ_.Add(dpub_);
                    }
                    return;
                }
                else if (2 == m_decoding.m_CANParam.LinkMode_s)   //CANH模式
                {
                    i = 0;
                    for (; i < totalLen; ++i)
                    {
                        dpubDATACOMPRESS dpub = new dpubDATACOMPRESS();
                        dpub.data = (byte)(m_decod.pDcompress01.Dcompress[i].data ^ 0x01);   //CANH
                        dpub.count = m_decod.pDcompress01.Dcompress[i].count;
                        dpub.dis_s = m_decod.pDcompress01.Dcompress[i].dis_s;
                        dpub.dis_e = m_decod.pDcompress01.Dcompress[i].dis_e;
                        dpub.IsOwner = m_decod.pDcompress01.Dcompress[i].IsOwner;
                        dpub.AmendCnt = m_decod.pDcompress01.Dcompress[i].AmendCnt;
                        dpub.BitWidth = m_decod.pDcompress01.Dcompress[i].BitWidth;
                        dpub.BitFill = m_decod.pDcompress01.Dcompress[i].BitFill;
                        dpub.IsScreenPx = m_decod.pDcompress01.Dcompress[i].IsScreenPx;
                        dpub.nXpx_s = m_decod.pDcompress01.Dcompress[i].nXpx_s;
                        dpub.nXpx_e = m_decod.pDcompress01.Dcompress[i].nXpx_e;
                        m_decod.pDcompress01.DcompressMQ.Add(dpub);
                    }
                    return;
                }
                else if (3 == m_decoding.m_CANParam.LinkMode_s)   //CANL模式
                {
                    i = 0;
                    for (; i < totalLen; ++i)
                    {
                        dpubDATACOMPRESS dpub = new dpubDATACOMPRESS();
                        dpub.data = m_decod.pDcompress01.Dcompress[i].data;    //CANL
                        dpub.count = m_decod.pDcompress01.Dcompress[i].count;
                        dpub.dis_s = m_decod.pDcompress01.Dcompress[i].dis_s;
                        dpub.dis_e = m_decod.pDcompress01.Dcompress[i].dis_e;
                        dpub.IsOwner = m_decod.pDcompress01.Dcompress[i].IsOwner;
                        dpub.AmendCnt = m_decod.pDcompress01.Dcompress[i].AmendCnt;
                        dpub.BitWidth = m_decod.pDcompress01.Dcompress[i].BitWidth;
                        dpub.BitFill = m_decod.pDcompress01.Dcompress[i].BitFill;
                        dpub.IsScreenPx = m_decod.pDcompress01.Dcompress[i].IsScreenPx;
                        dpub.nXpx_s = m_decod.pDcompress01.Dcompress[i].nXpx_s;
                        dpub.nXpx_e = m_decod.pDcompress01.Dcompress[i].nXpx_e;
                        m_decod.pDcompress01.DcompressMQ.Add(dpub);
                    }
                    return;
                }
                return;
            }
            else if (2 == m_decoding.m_CANParam.SdLine)           //类型为2
            {
                int len = 0, count = 0;
                len = m_decod.pDcompress01.ToDigitals.Count;
                count = m_decod.pDcompress11.ToDigitals.Count;
                // Continues only when both channels have samples and the same number of them,
                // because the two lists are combined index by index.
                if (len <= 0 && count <= 0) return;
                if (len != count) return;

                m_decod.pDcompress01.init_MQ_info_Glitch();
                m_decod.pDcompress11.init_MQ_info_Glitch();
                int base_ = 0;
                // A sample is 0 in ToDigitalsMQ only where channel 01 is 1 and channel 11 is 0,
                // and 0 in ToDigitalsMQ_ only where channel 01 is 0 and channel 11 is 1; every
                // other sample is 1. Example: 1,0,1 with 0,0,1 gives 0,1,1 and 1,1,1.
                if (1 == m_decoding.m_CANParam.LinkMode_d)        //通道1 显示
                {
                    base_ = 0;
                    for (; base_ < len; ++base_)
                    {
                        if (1 == m_decod.pDcompress01.ToDigitals[base_] && 0 == m_decod.pDcompress11.ToDigitals[base_])
                        {
                            m_decod.pDcompress01.ToDigitalsMQ.Add(0);
                        }
                        else
                            m_decod.pDcompress01.ToDigitalsMQ.Add(1);

                        if (0 == m_decod.pDcompress01.ToDigitals[base_] && 1 == m_decod.pDcompress11.ToDigitals[base_])
                        {
                            m_decod.pDcompress01.ToDigitalsMQ_.Add(0);
                        }
                        else
                            m_decod.pDcompress01.ToDigitalsMQ_.Add(1);
                    }
                    // Runs are appended to the MQ run lists, so those lists hold only this pass's
                    // runs if they were empty beforehand.
                    pretreatment(m_decod.pDcompress01.ToDigitalsMQ, m_decod.pDcompress01.DcompressMQ);
                    pretreatment(m_decod.pDcompress01.ToDigitalsMQ_, m_decod.pDcompress01.DcompressMQ_);

                    // Each derived stream gets its own histogram set, _1 for the first and _2 for
                    // the second, so their reference bit widths are worked out independently.
                    dataAlignment(m_decod.pDcompress01.DcompressMQ, m_decod.pDcompress01.DcompressInfo,
                        ref m_decod.pDcompress01.bUntreatedKeyVals_1, m_decod.pDcompress01.UntreatedKeyVals_1, ref m_decod.pDcompress01.bKeyVals_1, m_decod.pDcompress01.KeyVals_1);

                    dataAlignment(m_decod.pDcompress01.DcompressMQ_, m_decod.pDcompress01.DcompressInfo_,
                        ref m_decod.pDcompress01.bUntreatedKeyVals_2, m_decod.pDcompress01.UntreatedKeyVals_2, ref m_decod.pDcompress01.bKeyVals_2, m_decod.pDcompress01.KeyVals_2);

                    return;
                }
                else if (2 == m_decoding.m_CANParam.LinkMode_d)   //CANH
                {
                    // CANH mode uses only the first rule and fills the _1 outputs.
                    base_ = 0;
                    for (; base_ < len; ++base_)
                    {
                        if (1 == m_decod.pDcompress01.ToDigitals[base_] && 0 == m_decod.pDcompress11.ToDigitals[base_])
                        {
                            m_decod.pDcompress01.ToDigitalsMQ.Add(0);
                        }
                        else
                            m_decod.pDcompress01.ToDigitalsMQ.Add(1);
                    }
                    pretreatment(m_decod.pDcompress01.ToDigitalsMQ, m_decod.pDcompress01.DcompressMQ);

                    dataAlignment(m_decod.pDcompress01.DcompressMQ, m_decod.pDcompress01.DcompressInfo,
                       ref m_decod.pDcompress01.bUntreatedKeyVals_1, m_decod.pDcompress01.UntreatedKeyVals_1, ref m_decod.pDcompress01.bKeyVals_1, m_decod.pDcompress01.KeyVals_1);

                    return;
                }
                else if (3 == m_decoding.m_CANParam.LinkMode_d)   //CANL
                {
                    // CANL mode uses the second rule but writes into ToDigitalsMQ, DcompressMQ and
                    // the _1 set, the same outputs that CANH uses.
                    base_ = 0;
                    for (; base_ < len; ++base_)
                    {
                        if (0 == m_decod.pDcompress01.ToDigitals[base_] && 1 == m_decod.pDcompress11.ToDigitals[base_])
                        {
                            m_decod.pDcompress01.ToDigitalsMQ.Add(0);
                        }
                        else
                            m_decod.pDcompress01.ToDigitalsMQ.Add(1);
                    }
                    pretreatment(m_decod.pDcompress01.ToDigitalsMQ, m_decod.pDcompress01.DcompressMQ);

                    dataAlignment(m_decod.pDcompress01.DcompressMQ, m_decod.pDcompress01.DcompressInfo,
                       ref m_decod.pDcompress01.bUntreatedKeyVals_1, m_decod.pDcompress01.UntreatedKeyVals_1, ref m_decod.pDcompress01.bKeyVals_1, m_decod.pDcompress01.KeyVals_1);

                    return;
                }
            }
        }

        /// <summary>
        /// Sends each mode to its own preprocessing; None and any other value do no preprocessing.
        /// </summary>
        private void PretreatmentDecoding(dpubGloble.DecodingMode _mode)
        {
            if (dpubGloble.DecodingMode.UART == _mode)       //报文分离
                PretreatmentDecodingUART();
            else if (dpubGloble.DecodingMode.I2C == _mode)   //报文分离
                PretreatmentDecodingIIC();
            else if (dpubGloble.DecodingMode.CAN == _mode)   //报文分离
            {
                PretreatmentDecodingCAN();
            }
            else if (dpubGloble.DecodingMode.LIN == _mode)   //报文分离
                PretreatmentDecodingLIN();
            else if (dpubGloble.DecodingMode.SPI == _mode)   //报文分离
                PretreatmentDecodingSPI();
        }
        #endregion
        #region 执行解码************************************************************************
        /// <summary>
        /// The steps must run in this order: replace the decoder if the mode changed, bind the
        /// shared data to the current decoder, build the preprocessed streams, reset the result for
        /// the mode and only then run the decode. Nothing happens before _setpDecod has been
        /// called.
        /// </summary>
        public void _ExecuteDecoding(dpubGloble.DecodingMode _mode)
        {
            if (IsNull()) return;
            NewDecoding(_mode);
            // Needed because NewDecoding may have just created a decoder that has not yet been
            // given the shared data.
            m_decoding._setpDecod(m_decod);
            PretreatmentDecoding(_mode);         //预处理
            m_decod.m_Result._initResult(_mode);
            m_decoding._DecodAction();
        }
        #endregion
    }
}
