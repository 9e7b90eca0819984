/*
 * Holds one channel's byte samples and judges whether they carry a real signal or only ripple.
 * IdecodChannelAddDatas resets all state through Init, copies the samples while tracking the first
 * maximum and minimum and their indices, then pulls each extreme toward the average of up to 20
 * samples that follow it when that average lies within 5 percent of it. The adjusted extremes set
 * the flag that IdecodChannelsRipple returns, and a ripple result also clears the stored samples.
 * Each call replaces everything left by the previous one.
 */
using System;
using System.Collections.Generic;

namespace DeCoderLibrary
{
    /// <summary>
    /// 传入通道数据
    /// </summary>
    public class IdecodChannel
    {
        /// <summary>
        /// Upper bound on how many samples after each extreme are averaged; fewer are used when the
        /// list ends sooner.
        /// </summary>
        private const int IdecodChannel_nMaxMinCnt = 20;
        public IdecodChannelType IdecodChannelsNoodle_Type;
        public IdecodChannelName IdecodChannel_Name;
        public int IdecodChannel_nMax;
        private int IdecodChannel_nMax_Index;
        public int IdecodChannel_nMin = byte.MaxValue;
        private int IdecodChannel_nMin_Index;
        public List<Byte> IdecodChannel_ListDatas = new List<byte>();
        /// <summary>
        /// Starts true, so a channel given null or empty data reports ripple.
        /// </summary>
        private bool bIsRipple = true;
        public IdecodChannel()
        {
            Init();
        }
        private void Init()
        {
            bIsRipple = true;
            IdecodChannelsNoodle_Type = IdecodChannelType.Analog;
            IdecodChannel_Name = IdecodChannelName.None;
            IdecodChannel_nMax = 0;
            IdecodChannel_nMax_Index = 0;
            IdecodChannel_nMin = byte.MaxValue;
            IdecodChannel_nMin_Index = 0;
            IdecodChannel_ListDatas.Clear();
        }
        /// <summary>
        /// 设置通道的数据
        /// </summary>
        /// <param name="_channelType"></param>
        /// <param name="_channelName"></param>
        /// <param name="_ListDatas"></param>
        public void IdecodChannelAddDatas(IdecodChannelType _channelType, IdecodChannelName _channelName, List<byte> _ListDatas)
        {
            // Init runs before the null check, so even a null list wipes the previous samples and
            // extremes.
            Init();
            IdecodChannelsNoodle_Type = _channelType;
            IdecodChannel_Name = _channelName;
            int cLen = 0;
            if (_ListDatas == null)
            {
                return;
            }
            cLen = _ListDatas.Count;
            if (cLen <= 0)
            {
                return;
            }
            byte cTemp = 0;
            for (int ct = 0; ct < cLen; ct++)
            {
                cTemp = _ListDatas[ct];
                // Strict comparisons keep the index of the first occurrence of each extreme;
                // all-equal data leaves both indices at 0.
                if (cTemp > IdecodChannel_nMax)
                {
                    IdecodChannel_nMax = cTemp;
                    IdecodChannel_nMax_Index = ct;
                }
                if (cTemp < IdecodChannel_nMin)
                {
                    IdecodChannel_nMin = cTemp;
                    IdecodChannel_nMin_Index = ct;
                }
                IdecodChannel_ListDatas.Add(cTemp);
            }
            int dt = 0;
            int dSum = 0;
            int dSumCnt = 0;
            int dSumAvg = 0;
            float ff = 0.05f;
            float ffmax = 0;
            float ffmin = 0;
            // Example: maximum 200 at index 3 with samples 4 to 23 averaging 195 gives a band of
            // 190 to 210, so the maximum becomes 195; the average is truncated by integer
            // division.
            dt = IdecodChannel_nMax_Index + 1;
            for (; dt < cLen; dt++)
            {
                if (dSumCnt >= IdecodChannel_nMaxMinCnt)
                {
                    break;
                }
                dSum = dSum + _ListDatas[dt];
                dSumCnt++;
            }
            if (dSumCnt >= 1)
            {
                dSumAvg = dSum / dSumCnt;
                ffmax = IdecodChannel_nMax + (IdecodChannel_nMax * ff);
                ffmin = IdecodChannel_nMax - (IdecodChannel_nMax * ff);
                if (dSumAvg >= ffmin && dSumAvg <= ffmax)
                {
                    IdecodChannel_nMax = dSumAvg;
                }
            }
            dSum = 0;
            dSumCnt = 0;
            dt = IdecodChannel_nMin_Index + 1;
            for (; dt < cLen; dt++)
            {
                if (dSumCnt >= IdecodChannel_nMaxMinCnt)
                {
                    break;
                }
                dSum = dSum + _ListDatas[dt];
                dSumCnt++;
            }
            if (dSumCnt >= 1)
            {
                // A minimum of 0 gives a band of 0 to 0, so only an average of exactly 0 replaces
                // it.
                dSumAvg = dSum / dSumCnt;
                ffmax = IdecodChannel_nMin + (IdecodChannel_nMin * ff);
                ffmin = IdecodChannel_nMin - (IdecodChannel_nMin * ff);
                if (dSumAvg >= ffmin && dSumAvg <= ffmax)
                {
                    IdecodChannel_nMin = dSumAvg;
                }
            }

            // For analog data, a swing of 15 or less is treated as ripple.
            if (_channelType == IdecodChannelType.Analog)
            {
                int cSub = Math.Abs(IdecodChannel_nMax - IdecodChannel_nMin);
                if (cSub <= 15)
                {
                    bIsRipple = true;
                    IdecodChannel_ListDatas.Clear();
                    return;
                }
            }
            else if (_channelType == IdecodChannelType.digital)
            {
                if (IdecodChannel_nMax == IdecodChannel_nMin)
                {
                    bIsRipple = true;
                    IdecodChannel_ListDatas.Clear();
                    return;
                }
            }
            // Channel types other than Analog and digital always reach this line and count as
            // carrying data.
            bIsRipple = false;
        }
        /// <summary>
        /// 通道数据是否只有波纹
        /// </summary>
        public bool IdecodChannelsRipple()
        {
            return bIsRipple;
        }

    }
}
