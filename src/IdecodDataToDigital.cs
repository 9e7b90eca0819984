/*
 * Turns sampled channel data into 0/1 levels, run-length encodes those levels, maps the runs onto
 * a horizontal pixel window and can pull short runs out as glitches. Each stage is a class in one
 * inheritance chain, and each reads the static list filled by the stage before it:
 * IdecodUSBInter_Channels feeds IdecodChannelsToDigital_ChannelsDigital, which feeds
 * IdecodChannelsSubsection_Parts, whose run entries the pixel and glitch stages then change in
 * place. Because every list, flag and setting is static, all instances share one pipeline state.
 * The stages must run in order: IdecodChannelsToDigitalExecute, then
 * IdecodChannelsSubsectionAction, then IdecodChannelsSubToScreenPixel or
 * IdecodChannelsSubsectionAlignmentGlitchAction. Each stage clears only its own output, so
 * rerunning an earlier stage leaves later lists holding results from the previous data until they
 * are rebuilt too.
 */
using System;
using System.Collections.Generic;

namespace DeCoderLibrary
{
    /*通道数据转为数字量*/
    public class IdecodChannelsToDigital : IdecodUSBInterChannels
    {
        /// <summary>
        /// Becomes false only when the last Execute or delete left at least one converted entry;
        /// IdecodChannelsSubsectionAction returns early while it is true. The private static
        /// bIsNull in IdecodChannelsSubsection is a separate field.
        /// </summary>
        private static bool bIsNull                                                          = true;
        /// <summary>
        /// Filled by IdecodChannelsToDigitalExecute with one entry per converted analog or digital
        /// channel, in source order. Each entry holds a threshold plus the channel's name, type,
        /// nMax, nMin and its samples, either as 0/1 bytes for analog channels or copied unchanged
        /// for digital ones.
        /// </summary>
        public static List<IdecodChannelsToDigitalClass> IdecodChannelsToDigital_ChannelsDigital = new List<IdecodChannelsToDigitalClass>();/*通道数据转为数字量*/

        /*通道数据转为数字量*/
        private void IdecodChannelsToDigital_ChannelsDigital_Clear()
        {
            // Resetting the flag together with the list keeps IdecodChannelsToDigitalIsNull true
            // when Execute returns early.
            bIsNull = true;
            IdecodChannelsToDigital.IdecodChannelsToDigital_ChannelsDigital.Clear();
        }

        /// <summary>
        /// Analog channels take their threshold from the midpoint of nMin and nMax. Outside UART
        /// mode this is refined with the mean of the samples between the first and last threshold
        /// crossing. Each sample at or above the threshold becomes 1 and each one below becomes 0.
        /// Digital channels are copied with threshold 0, and channels of any other type get no
        /// entry.
        /// </summary>
        public void IdecodChannelsToDigitalExecute(IdecodParams _IdecodParams)
        {
            // Clearing first means an early return leaves an empty list and a true flag, not the
            // previous results.
            IdecodChannelsToDigital_ChannelsDigital_Clear();
            if (IdecodUSBInterChannelsIsNull())
            {
                return;
            }
            int iCnt = IdecodUSBInterChannels.IdecodUSBInter_Channels.Count;/*IdecodUSBInter 通道集合中的个数*/
            if (iCnt <= 0)
            {
                return;
            }
            for (int k = 0; k < iCnt; k++)
            {
                IdecodChannel IdecodChannels_IdecodChannel = IdecodUSBInterChannels.IdecodUSBInter_Channels[k];
                if (IdecodChannels_IdecodChannel.IdecodChannelsNoodle_Type == IdecodChannelType.Analog)
                {
                    // Analog channels for which IdecodChannelsRipple returns true are skipped and
                    // produce no entry.
                    if (!IdecodChannels_IdecodChannel.IdecodChannelsRipple())
                    {
                        IdecodChannelsToDigitalClass Idecod_ChannelsToDigital = new IdecodChannelsToDigitalClass();
                        // Midpoint of the channel's range: nMax 200 and nMin 40 give (160 / 2) +
                        // 40 = 120. Integer division truncates, so nMax 201 also gives 120.
                        int tempThreshold = ((IdecodChannels_IdecodChannel.IdecodChannel_nMax - IdecodChannels_IdecodChannel.IdecodChannel_nMin) / 2) + IdecodChannels_IdecodChannel.IdecodChannel_nMin;
                        // In UART mode this midpoint stays the final threshold; other modes
                        // overwrite it below.
                        Idecod_ChannelsToDigital.bthreshold = (Byte)tempThreshold;

                        int tBuffSize = IdecodChannels_IdecodChannel.IdecodChannel_ListDatas.Count;/*缓存卡长度*/
                        Byte bforebyte = 0;
                        Byte btempwater = 0;
                        int tBuffStart = 0; /*数字信号开始   起始的下降沿*/
                        int tBuffEnd = 0; /*数字信号结束    结尾的下降沿*/
                        // In UART mode the whole crossing search and averaging block is skipped,
                        // so a channel needs no crossing to be converted.
                        if (_IdecodParams.IdecodParams_dMode != IdecodingMode.UART)
                        {
                            tBuffStart = 0;
                            tBuffEnd = tBuffSize - 1;
                            // Scans forward for the first adjacent pair where the level goes from
                            // at or below the midpoint to above it, or from at or above it to
                            // below it. If no pair matches, tBuffStart ends at tBuffSize - 1.
                            for (tBuffStart = 0; tBuffStart < (tBuffSize - 1); tBuffStart++)
                            {
                                bforebyte = IdecodChannels_IdecodChannel.IdecodChannel_ListDatas[tBuffStart];
                                btempwater = IdecodChannels_IdecodChannel.IdecodChannel_ListDatas[tBuffStart + 1];
                                if (((bforebyte <= tempThreshold) && (btempwater > tempThreshold)) || ((bforebyte >= tempThreshold) && (btempwater < tempThreshold)))
                                {
                                    break;
                                }
                            }
                            // Scans backward from the end for the last such pair, with the same
                            // test mirrored. If none matches, tBuffEnd ends at 0.
                            for (tBuffEnd = (tBuffSize - 1); tBuffEnd >= 1; tBuffEnd--)
                            {
                                bforebyte = IdecodChannels_IdecodChannel.IdecodChannel_ListDatas[tBuffEnd];
                                btempwater = IdecodChannels_IdecodChannel.IdecodChannel_ListDatas[tBuffEnd - 1];
                                if (((bforebyte >= tempThreshold) && (btempwater < tempThreshold)) || ((bforebyte <= tempThreshold) && (btempwater > tempThreshold)))
                                {
                                    break;
                                }
                            }
                            /*tBuffStart 到 tBuffEnd 可以做一次 阈值判断*/
                            if ((tBuffEnd <= 1) || (tBuffStart >= tBuffEnd))
                            {
                                continue;
                            }
                            long tempSampleSum = 0;
                            long tempSampleCnt = 0;
                            // Averages the samples from the first crossing up to, but not
                            // including, tBuffEnd. The cap means only the first 60000 samples
                            // after the first crossing count toward the mean.
                            for (; tBuffStart < tBuffEnd; tBuffStart++)
                            {
                                if (tempSampleCnt >= 60000)
                                {
                                    break;
                                }
                                bforebyte = IdecodChannels_IdecodChannel.IdecodChannel_ListDatas[tBuffStart];
                                tempSampleSum += bforebyte;
                                tempSampleCnt++;
                            }
                            if (tempSampleCnt <= 0)
                            {
                                continue;
                            }
                            int tempMeanThreshold = (int)(tempSampleSum / tempSampleCnt);
                            // The two identical half-steps move the mean three quarters of the way
                            // toward the midpoint. For midpoint 128 and mean 64, the steps give 64
                            // + 32 = 96 and then 96 + 16 = 112. For mean 200, they give 200 - 36 =
                            // 164 and then 164 - 18 = 146.
                            if (tempThreshold > tempMeanThreshold)
                            {
                                tempMeanThreshold += ((tempThreshold - tempMeanThreshold) / 2);
                            }
                            else if (tempMeanThreshold > tempThreshold)
                            {
                                tempMeanThreshold -= ((tempMeanThreshold - tempThreshold) / 2);
                            }
                            if (tempThreshold > tempMeanThreshold)
                            {
                                tempMeanThreshold += ((tempThreshold - tempMeanThreshold) / 2);
                            }
                            else if (tempMeanThreshold > tempThreshold)
                            {
                                tempMeanThreshold -= ((tempMeanThreshold - tempThreshold) / 2);
                            }
                            Idecod_ChannelsToDigital.bthreshold = (Byte)tempMeanThreshold;
                        }
                        // Copies the type, name and range into the entry's channel, then refills
                        // its sample list from empty, so the source channel's own list is only
                        // read.
                        Idecod_ChannelsToDigital.Idecodchannel.IdecodChannelsNoodle_Type = IdecodChannels_IdecodChannel.IdecodChannelsNoodle_Type;
                        Idecod_ChannelsToDigital.Idecodchannel.IdecodChannel_Name = IdecodChannels_IdecodChannel.IdecodChannel_Name;
                        Idecod_ChannelsToDigital.Idecodchannel.IdecodChannel_nMax = IdecodChannels_IdecodChannel.IdecodChannel_nMax;
                        Idecod_ChannelsToDigital.Idecodchannel.IdecodChannel_nMin = IdecodChannels_IdecodChannel.IdecodChannel_nMin;
                        Idecod_ChannelsToDigital.Idecodchannel.IdecodChannel_ListDatas.Clear();
                        for (int j = 0; j < IdecodChannels_IdecodChannel.IdecodChannel_ListDatas.Count; j++)
                        {
                            btempwater = IdecodChannels_IdecodChannel.IdecodChannel_ListDatas[j];
                            // A sample equal to the threshold maps to 1: with threshold 112, a
                            // sample of 112 gives 1 and 111 gives 0.
                            if (btempwater >= Idecod_ChannelsToDigital.bthreshold)
                            {
                                Idecod_ChannelsToDigital.Idecodchannel.IdecodChannel_ListDatas.Add(1);
                            }
                            else
                            {
                                Idecod_ChannelsToDigital.Idecodchannel.IdecodChannel_ListDatas.Add(0);
                            }
                        }
                        IdecodChannelsToDigital.IdecodChannelsToDigital_ChannelsDigital.Add(Idecod_ChannelsToDigital);
                    }
                }
                else if (IdecodChannels_IdecodChannel.IdecodChannelsNoodle_Type == IdecodChannelType.digital)
                {
                    IdecodChannelsToDigitalClass Idecod_ChannelsToDigital = new IdecodChannelsToDigitalClass();
                    // Digital channels get threshold 0 and their samples are copied as they are,
                    // so later stages use those values directly as levels.
                    Idecod_ChannelsToDigital.bthreshold = 0;
                    Idecod_ChannelsToDigital.Idecodchannel.IdecodChannelsNoodle_Type = IdecodChannels_IdecodChannel.IdecodChannelsNoodle_Type;
                    Idecod_ChannelsToDigital.Idecodchannel.IdecodChannel_Name = IdecodChannels_IdecodChannel.IdecodChannel_Name;
                    Idecod_ChannelsToDigital.Idecodchannel.IdecodChannel_nMax = IdecodChannels_IdecodChannel.IdecodChannel_nMax;
                    Idecod_ChannelsToDigital.Idecodchannel.IdecodChannel_nMin = IdecodChannels_IdecodChannel.IdecodChannel_nMin;
                    Idecod_ChannelsToDigital.Idecodchannel.IdecodChannel_ListDatas.Clear();
                    for (int j = 0; j < IdecodChannels_IdecodChannel.IdecodChannel_ListDatas.Count; j++)
                    {
                        Idecod_ChannelsToDigital.Idecodchannel.IdecodChannel_ListDatas.Add(IdecodChannels_IdecodChannel.IdecodChannel_ListDatas[j]);
                    }
                    IdecodChannelsToDigital.IdecodChannelsToDigital_ChannelsDigital.Add(Idecod_ChannelsToDigital);
                }
            }
            // The flag is cleared only if at least one channel produced an entry.
            if (IdecodChannelsToDigital.IdecodChannelsToDigital_ChannelsDigital.Count > 0)
            {
                bIsNull = false;
            }
        }

        public bool IdecodChannelsToDigitalIsNull()
        {
            return bIsNull;
        }

        /// <summary>
        /// Linear search by name. Returns the index of the first match, or -1 when the list is
        /// empty or nothing matches. The index stays valid only until the list changes.
        /// </summary>
        public int IdecodChannelsToDigitalGetDigitalChannel(IdecodChannelName _IdecodChannel_Name)
        {
            if (IdecodChannelsToDigital.IdecodChannelsToDigital_ChannelsDigital.Count <= 0)
            {
                return (-1);
            }
            int i = -1;
            for (int k = 0; k < IdecodChannelsToDigital.IdecodChannelsToDigital_ChannelsDigital.Count; k++)
            {
                IdecodChannelsToDigitalClass IdecodChannelsToDigital_ChannelsDigital_IdecodChannel = IdecodChannelsToDigital.IdecodChannelsToDigital_ChannelsDigital[k];
                if (IdecodChannelsToDigital_ChannelsDigital_IdecodChannel.Idecodchannel.IdecodChannel_Name == _IdecodChannel_Name)
                {
                    i = k;
                    break;
                }
            }
            return i;
        }

        /// <summary>
        /// Removes only the first entry with this name and then recomputes the flag from the
        /// remaining count. Does nothing when the name is not found.
        /// </summary>
        public void IdecodChannelsToDigital_DeleteDigitalChannel(IdecodChannelName _IdecodChannel_Name)
        {
            int i = IdecodChannelsToDigitalGetDigitalChannel(_IdecodChannel_Name);
            if (-1 != i)
            {
                IdecodChannelsToDigital.IdecodChannelsToDigital_ChannelsDigital.RemoveAt(i);
                if (IdecodChannelsToDigital.IdecodChannelsToDigital_ChannelsDigital.Count > 0)
                {
                    bIsNull = false;
                }
                else
                {
                    bIsNull = true;
                }
            }
        }
    }

    /*对通道的功能  继承通道数据转为数字量*/
    public class IdecodChannelsUnion : IdecodChannelsToDigital
    {

        /// <summary>
        /// The params object and bus result below are static, so every instance in this chain sees
        /// the same pair. Each flag stays true until a set call stores a non-null value.
        /// </summary>
        private static bool bUnionGlobleIdecodParamsIsNull                                      = true;
        public static IdecodParams UnionGlobleIdecodParams                                      = null;
        private static bool bUnionGlobleIdecodBusResultIsNull                                   = true;
        public static Idecod_BUSRESULT UnionGlobleIdecodBusResult                               = null;

        /// <summary>
        /// The flag follows the stored value, so passing null sets it back to true.
        /// </summary>
        public void IdecodChannelsUnionSetIdecodParams(IdecodParams _IdecodParams)
        {
            UnionGlobleIdecodParams = _IdecodParams;
            bUnionGlobleIdecodParamsIsNull = false;
            if (UnionGlobleIdecodParams == null)
            {
                bUnionGlobleIdecodParamsIsNull = true;
            }
        }

        public void IdecodChannelsUnionSetIdecodBusResult(Idecod_BUSRESULT _IdecodBusResult)
        {
            UnionGlobleIdecodBusResult = _IdecodBusResult;
            bUnionGlobleIdecodBusResultIsNull = false;
            if (UnionGlobleIdecodBusResult == null)
            {
                bUnionGlobleIdecodBusResultIsNull = true;
            }
        }

        public bool IdecodChannelsUnionGlobleIdecodParamsIsNull()
        {
            return (bUnionGlobleIdecodParamsIsNull);
        }

        public bool IdecodChannelsUnionGlobleIdecodBusResultIsNull()
        {
            return (bUnionGlobleIdecodBusResultIsNull);
        }

        /// <summary>
        /// The base body does nothing, so any behaviour here comes from an override.
        /// </summary>
        public virtual void IdeodChannelsUnionAction()
        {

        }
    }

    /*通道数据部分*/
    public class IdecodChannelsSubsection : IdecodChannelsUnion
    {
        /// <summary>
        /// Separate from IdecodChannelsToDigital's private flag of the same name; this one tracks
        /// whether IdecodChannelsSubsection_Parts has entries.
        /// </summary>
        private static bool bIsNull                                                      = true;
        /// <summary>
        /// One part per converted channel that has samples, in converted-list order. Each part
        /// holds its run list (Comprs) plus the channel's name, type, range and threshold.
        /// </summary>
        public static List<IdecodChannelsSubsectionPart> IdecodChannelsSubsection_Parts = new List<IdecodChannelsSubsectionPart>();

        /*初始化*/
        private void init()
        {
            bIsNull = true;
            IdecodChannelsSubsection_Parts.Clear();
        }

        /// <summary>
        /// Run-length encodes each converted channel: consecutive equal values form one run entry
        /// holding the level (data), its length (count) and its start and end sample index (dis_s,
        /// dis_e). Returns with an empty list while the conversion stage reports null.
        /// </summary>
        public void IdecodChannelsSubsectionAction()
        {
            init();
            if (IdecodChannelsToDigitalIsNull())
            {
                return;
            }
            int iCount = IdecodChannelsToDigital.IdecodChannelsToDigital_ChannelsDigital.Count;
            if (iCount <= 0)
            {
                return;
            }
            // The starting level 99 differs from the 0 and 1 produced for analog channels, so the
            // first sample opens a new run.
            byte tempLevel = 99;
            Byte bLevel = 0;
            int tempCount = 0;
            int tempStartDistance = 0;
            int tempEndDistance = 0;
            Byte bthreshold = 0;
            int i = 0;
            int j = 0;
            IdecodChannelsSubsectionCompr IdecodChannelsSubsection_Compr = null;
            for (i = 0; i < iCount; i++)
            {
                IdecodChannelsToDigitalClass IdecodChannelsToDigital_ChannelsDigital = IdecodChannelsToDigital.IdecodChannelsToDigital_ChannelsDigital[i];
                bthreshold = IdecodChannelsToDigital_ChannelsDigital.bthreshold;
                IdecodChannel Idecodchannel = IdecodChannelsToDigital_ChannelsDigital.Idecodchannel;
                List<byte> Idecodchannel_ListDatas = Idecodchannel.IdecodChannel_ListDatas;
                if (Idecodchannel_ListDatas.Count > 0)
                {
                    tempLevel = 99;
                    bLevel = 0;
                    tempCount = 0;
                    tempStartDistance = 0;
                    tempEndDistance = 0;
                    IdecodChannelsSubsectionPart IdecodChannelsSubsection_Part = new IdecodChannelsSubsectionPart();
                    // Trace for [0,0,1,1,1]: at j = 2 the level changes, closing the run {data 0,
                    // count 2, dis_s 0, dis_e 1}. The loop then ends holding level 1 with count 3.
                    for (j = 0; j < Idecodchannel_ListDatas.Count; j++)
                    {
                        bLevel = Idecodchannel_ListDatas[j];
                        if (bLevel == tempLevel)
                        {
                            tempCount++;
                            tempEndDistance = j;/*当前结束*/
                        }
                        else
                        {
                            // At j = 0 no run has started yet, so the placeholder level 99 is
                            // never emitted.
                            if (j != 0)/*第一次不要*/
                            {
                                // Each new run starts with its screen and alignment fields reset;
                                // the pixel stage fills nXpx_s, nXpx_e and IsScreenPx later.
                                IdecodChannelsSubsection_Compr = new IdecodChannelsSubsectionCompr();
                                IdecodChannelsSubsection_Compr.IsOwner = false;
                                IdecodChannelsSubsection_Compr.IsFix = false;
                                IdecodChannelsSubsection_Compr.AmendCnt = 0;
                                IdecodChannelsSubsection_Compr.BitWidth = 0;
                                IdecodChannelsSubsection_Compr.BitFill = false;
                                IdecodChannelsSubsection_Compr.IsScreenPx = false;
                                IdecodChannelsSubsection_Compr.nXpx_s = 0;
                                IdecodChannelsSubsection_Compr.nXpx_e = 0;
                                IdecodChannelsSubsection_Compr.data = tempLevel;
                                IdecodChannelsSubsection_Compr.count = tempCount;
                                IdecodChannelsSubsection_Compr.dis_s = tempStartDistance;
                                IdecodChannelsSubsection_Compr.dis_e = tempEndDistance;
                                IdecodChannelsSubsection_Part.IdecodChannelsSubsectionPart_Comprs.Add(IdecodChannelsSubsection_Compr);
                            }
                            tempLevel = bLevel;
                            tempCount = 1;
                            tempStartDistance = j;/*下次开始*/
                            tempEndDistance = j;
                        }
                    }
                    /*最后一次*/
                    IdecodChannelsSubsection_Compr = new IdecodChannelsSubsectionCompr();
                    IdecodChannelsSubsection_Compr.IsOwner = false;
                    IdecodChannelsSubsection_Compr.IsFix = false;
                    IdecodChannelsSubsection_Compr.AmendCnt = 0;
                    IdecodChannelsSubsection_Compr.BitWidth = 0;
                    IdecodChannelsSubsection_Compr.BitFill = false;
                    IdecodChannelsSubsection_Compr.IsScreenPx = false;
                    IdecodChannelsSubsection_Compr.nXpx_s = 0;
                    IdecodChannelsSubsection_Compr.nXpx_e = 0;
                    IdecodChannelsSubsection_Compr.data = tempLevel;
                    IdecodChannelsSubsection_Compr.count = tempCount;
                    IdecodChannelsSubsection_Compr.dis_s = (j - tempCount);
                    IdecodChannelsSubsection_Compr.dis_e = j;
                    IdecodChannelsSubsection_Part.IdecodChannelsSubsectionPart_Comprs.Add(IdecodChannelsSubsection_Compr);


                    IdecodChannelsSubsection_Part.IdecodChannelsNoodle_Type = Idecodchannel.IdecodChannelsNoodle_Type;
                    IdecodChannelsSubsection_Part.IdecodChannel_Name = Idecodchannel.IdecodChannel_Name;
                    IdecodChannelsSubsection_Part.IdecodChannel_nMax = Idecodchannel.IdecodChannel_nMax;
                    IdecodChannelsSubsection_Part.IdecodChannel_nMin = Idecodchannel.IdecodChannel_nMin;
                    IdecodChannelsSubsection_Part.bthreshold = bthreshold;
                    IdecodChannelsSubsection_Part.bIdecodChannelAmend = false;
                    IdecodChannelsSubsection.IdecodChannelsSubsection_Parts.Add(IdecodChannelsSubsection_Part);
                }
            }
            if (IdecodChannelsSubsection.IdecodChannelsSubsection_Parts.Count > 0)
            {
                bIsNull = false;
            }
        }

        public bool IdecodChannelsSubsection_PartsIsNull()
        {
            return bIsNull;
        }

        /// <summary>
        /// Same first-match search as IdecodChannelsToDigitalGetDigitalChannel, but over the parts
        /// list. Returns -1 when the list is empty or no part has the name.
        /// </summary>
        public int IdecodChannelsSubsectionGetChannelsSubsectionPart(IdecodChannelName _IdecodChannel_Name)
        {
            if (IdecodChannelsSubsection.IdecodChannelsSubsection_Parts.Count <= 0)
            {
                return (-1);
            }
            int i = -1;
            for (int k = 0; k < IdecodChannelsSubsection.IdecodChannelsSubsection_Parts.Count; k++)
            {
                IdecodChannelsSubsectionPart IdecodChannelsSubsection_Parts_IdecodChannelsSubsectionPart = IdecodChannelsSubsection.IdecodChannelsSubsection_Parts[k];
                if (IdecodChannelsSubsection_Parts_IdecodChannelsSubsectionPart.IdecodChannel_Name == _IdecodChannel_Name)
                {
                    i = k;
                    break;
                }
            }
            return i;
        }/*END*/
    }

    /*通道数据部分 转为屏幕坐标*/
    public class IdecodChannelsSubsectionToScreenPixel : IdecodChannelsSubsection
    {
        /// <summary>
        /// Total pixel width the visible window is spread across; read only when screen_1Px is
        /// computed.
        /// </summary>
        public static float IdecodChannelsSubsectionToScreenPixel__nXpx_screenSizePx = 500;/*整个屏幕 X 轴上所占的像素*/
        public static int IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart = 0;/*当前显示数据缓存的开始*/
        public static int IdecodChannelsSubsectionToScreenPixel__nXpx_bufferSize = 1;/*当前显示数据缓存的大小*/
        public static int IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd = 0;/*当前显示数据缓存的结束*/
        /// <summary>
        /// Pixels per sample, set by IdecodChannelsSubsectionToScreenPixelRect as screenSizePx
        /// divided by the window size.
        /// </summary>
        public static float IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px = 1;/*X截取方格中 每个数字信息样的大小*/

        /*（XP距离）*/
        public bool IdecodChannelsSubsectionToScreenPixelRect(int _nStart, int _nSize)
        {
            // Start, size and end are zeroed first, so a rejected window leaves all three at 0,
            // while screen_1Px keeps its previous value.
            IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart = 0;
            IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferSize = 0;
            IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd = 0;
            // Rejects a negative start or a size of zero or less; the size check also keeps the
            // division below from dividing by zero.
            if (_nStart < 0 || _nSize <= 0)
            {
                return false;
            }
            IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart = _nStart;
            IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd = _nStart + _nSize;
            IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferSize = _nSize;
            // With the default 500 px and a window of 1000 samples starting at 1000, this gives
            // 0.5 px per sample and a window end of 2000.
            IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px = (IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_screenSizePx / _nSize);
            return true;
        }

        /// <summary>
        /// Maps each run of one part into pixel positions relative to the current window and marks
        /// it visible. Runs that fall wholly outside the window are reset.
        /// </summary>
        private void IdecodChannelsSubToScreenPixel_s(IdecodChannelsSubsectionPart _part)
        {
            int iCnt = _part.IdecodChannelsSubsectionPart_Comprs.Count;
            int tStartDistance = 0;
            int tEndDistance = 0;
            int tOffset = 0;

            for (int j = 0; j < iCnt; j++)
            {
                IdecodChannelsSubsectionCompr part_Compr = _part.IdecodChannelsSubsectionPart_Comprs[j];
                // Case 1: the run lies fully inside [bufferStart, bufferEnd], and both ends are
                // mapped as (index - bufferStart) * screen_1Px. With start 1000 and 0.5 px per
                // sample, a run from 1200 to 1299 maps to 100 and 149.5 px.
                if ((part_Compr.dis_s >= IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart) && (part_Compr.dis_e <= IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd))
                {
                    tStartDistance = part_Compr.dis_s;
                    tEndDistance = part_Compr.dis_e;
                    /*完全在缓存中*/
                    tOffset = tStartDistance - IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart;
                    part_Compr.nXpx_s = (tOffset * IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px);
                    tOffset = tEndDistance - IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart;
                    part_Compr.nXpx_e = (tOffset * IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px);
                    part_Compr.IsScreenPx = true;
                }
                else if ((part_Compr.dis_s < IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart) && (part_Compr.dis_e >= IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart)
                        && (part_Compr.dis_e <= IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd))
                {
                    // Case 2: the run begins before the window and ends inside it, so its left
                    // edge is pinned to pixel 0.
                    tStartDistance = 0;
                    tEndDistance = part_Compr.dis_e;
                    /*开始点在到缓存外*/
                    part_Compr.nXpx_s = 0;
                    tOffset = tEndDistance - IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart;
                    part_Compr.nXpx_e = (tOffset * IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px);
                    part_Compr.IsScreenPx = true;
                }
                else if ((part_Compr.dis_s <= IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd) && (part_Compr.dis_e > IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd))
                {
                    // Case 3: the run reaches past bufferEnd and starts at or before it. The start
                    // is clamped to bufferStart, so a run covering the whole window maps from 0 to
                    // screenSizePx, for example 0 to 500.
                    tStartDistance = Math.Max(part_Compr.dis_s, IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart);
                    tEndDistance = IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd;
                    /*结束点到缓存外*/
                    tOffset = tStartDistance - IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart;
                    part_Compr.nXpx_s = (tOffset * IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px);
                    tOffset = tEndDistance - IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart;
                    part_Compr.nXpx_e = (tOffset * IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px);
                    part_Compr.IsScreenPx = true;
                }
                else
                {
                    // The run lies wholly before or wholly after the window. Pixel values are
                    // cleared only if they were set earlier, so no stale visible position stays on
                    // it.
                    if (part_Compr.IsScreenPx)
                    {
                        part_Compr.IsScreenPx = false;
                        part_Compr.nXpx_s = 0;
                        part_Compr.nXpx_e = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the window and then maps every run of every part. Stops early on an invalid window
        /// or when the subsection stage has no parts. Pixel positions are stored on the shared run
        /// entries, so each call overwrites the mapping of the previous window.
        /// </summary>
        public void IdecodChannelsSubToScreenPixel(int _nStart, int _nSize)
        {
            if (!IdecodChannelsSubsectionToScreenPixelRect(_nStart, _nSize))
            {
                return;
            }
            if (IdecodChannelsSubsection_PartsIsNull())
            {
                return;
            }
            int iCnt = IdecodChannelsSubsection.IdecodChannelsSubsection_Parts.Count;
            for (int k = 0; k < iCnt; k++)
            {
                IdecodChannelsSubToScreenPixel_s(IdecodChannelsSubsection.IdecodChannelsSubsection_Parts[k]);
            }
        }

        /// <summary>
        /// The base body does nothing, so any behaviour here comes from an override.
        /// </summary>
        public virtual void IdecodChannelsSubsectionToScreenPixelAgreement(int _nStart, int _nSize)
        {

        }
    }

    /*整点校正 毛刺处理*/
    public class IdecodChannelsSubsection_Alignment_Glitch : IdecodChannelsSubsectionToScreenPixel
    {
        /// <summary>
        /// When true, IdecodChannelsSubsectionAlignmentGlitchAction removes short runs from each
        /// part as glitches.
        /// </summary>
        public static bool IdecodChannelsSubsection_Alignment_Glitch_nP_bGlitch                 = false;
        /// <summary>
        /// Runs with a count at or below this value count as glitches; with the default of 1, only
        /// single-sample runs qualify.
        /// </summary>
        public static int IdecodChannelsSubsection_Alignment_Glitch_nP_GlitchWid                = 1;
        public static float IdecodChannelsSubsection_Alignment_Glitch_nP_BitTolerance           = 0.05f;
        /// <summary>
        /// One record per channel that had at least one glitch, rebuilt from empty by each
        /// IdecodChannelsSubsectionAlignmentGlitchAction call.
        /// </summary>
        public static List<IdecodChannelsSubsection_Glitch> IdecodChannelsSubsection_Glitchs = new List<IdecodChannelsSubsection_Glitch>();

        /*私有初始化*/
        private void init_IdecodChannelsSubsection_Glitchs()
        {
            IdecodChannelsSubsection_Glitchs.Clear();
        }
        /*公用方法*/
        public void IdecodChannelsSubsectionSetbGlitchAndGlitchWidAndBitTolerance(bool _bGlitch,int nGlitchWid,float nBitTolerance)
        {
            // The settings are stored statically, so they stay in force for all instances until
            // the next call sets them again.
            IdecodChannelsSubsection_Alignment_Glitch_nP_bGlitch         = _bGlitch;
            IdecodChannelsSubsection_Alignment_Glitch_nP_GlitchWid       = nGlitchWid;
            IdecodChannelsSubsection_Alignment_Glitch_nP_BitTolerance    = nBitTolerance;
        }

        /// <summary>
        /// Both alignment hooks have empty bodies here.
        /// IdecodChannelsSubsectionAlignmentGlitchAction calls both on every part after glitch
        /// removal, so an override sees runs that have already had their glitches removed.
        /// </summary>
        public virtual void IdecodChannelsSubsection_Alignment(IdecodChannelsSubsectionPart _part)
        {
            /*子类中重写*/
        }

        public virtual void IdecodChannelsSubsection_Alignment(IdecodParams IdecodParams,IdecodChannelsSubsectionPart _part)
        {
            /*子类中重写*/
        }

        /// <summary>
        /// Moves each run with count &lt;= GlitchWid out of the part and into one glitch record for
        /// the channel, copying its level, length, indices and pixel data. With GlitchWid 1 and run
        /// counts 5, 1, 4 at levels 0, 1, 0, the middle run is moved out. The two remaining level-0
        /// runs are not merged and end up next to each other.
        /// </summary>
        private void IdecodChannelsSubsection_Glitch(IdecodChannelsSubsectionPart _part)
        {
            IdecodChannelName IdecodChannel_Name = _part.IdecodChannel_Name;
            int iCnt = _part.IdecodChannelsSubsectionPart_Comprs.Count;
            List<int> tempIndexs = new List<int>();
            IdecodChannelsSubsection_Glitch tempGlitch = new IdecodChannelsSubsection_Glitch();
            tempGlitch.IdecodChannel_Name = IdecodChannel_Name;
            for (int k = 0; k < iCnt; k++)
            {
                IdecodChannelsSubsectionCompr part_Compr = _part.IdecodChannelsSubsectionPart_Comprs[k];
                if (part_Compr.count <= IdecodChannelsSubsection_Alignment_Glitch_nP_GlitchWid)
                {
                    IdecodChannelsSubsection_GlitchClass tempIdecodChannelsSubsection_GlitchClass = new IdecodChannelsSubsection_GlitchClass();
                    tempIdecodChannelsSubsection_GlitchClass.data = part_Compr.data;
                    tempIdecodChannelsSubsection_GlitchClass.count = part_Compr.count;
                    tempIdecodChannelsSubsection_GlitchClass.dis_s = part_Compr.dis_s;
                    tempIdecodChannelsSubsection_GlitchClass.dis_e = part_Compr.dis_e;
                    tempIdecodChannelsSubsection_GlitchClass.IsScreenPx = part_Compr.IsScreenPx;
                    tempIdecodChannelsSubsection_GlitchClass.nXpx_s = part_Compr.nXpx_s;
                    tempIdecodChannelsSubsection_GlitchClass.nXpx_e = part_Compr.nXpx_e;
                    tempGlitch.Glitchs.Add(tempIdecodChannelsSubsection_GlitchClass);
                    tempIndexs.Add(k);
                }
            }
            if (tempIndexs.Count > 0)
            {
                // Removes from the highest recorded index down, so the lower recorded indices
                // still point at the same runs. Removing in forward order would shift them.
                for (int k = (tempIndexs.Count - 1); k >= 0; k--)
                {
                    _part.IdecodChannelsSubsectionPart_Comprs.RemoveAt(tempIndexs[k]);
                }
                // A record is added only when something was removed, so a channel without glitches
                // has no entry and IdecodChannelsSubsection_Alignment_GlitchsGetGlitch returns -1
                // for it.
                IdecodChannelsSubsection_Glitchs.Add(tempGlitch);
            }
        }
        /// <summary>
        /// Applies the settings and clears the old glitch records even when there are no parts.
        /// Then, for each part, it removes glitches if enabled and calls both alignment hooks,
        /// changing the shared parts in place.
        /// </summary>
        public void IdecodChannelsSubsectionAlignmentGlitchAction(bool _bGlitch, int nGlitchWid, float nBitTolerance, IdecodParams IdecodParams)
        {
            IdecodChannelsSubsectionSetbGlitchAndGlitchWidAndBitTolerance(_bGlitch, nGlitchWid, nBitTolerance);
            init_IdecodChannelsSubsection_Glitchs();
            if (IdecodChannelsSubsection_PartsIsNull())
            {
                return;
            }
            int iCnt = IdecodChannelsSubsection.IdecodChannelsSubsection_Parts.Count;
            for (int k =0;k< iCnt;k++)
            {
                if (IdecodChannelsSubsection_Alignment_Glitch_nP_bGlitch)
                {
                    IdecodChannelsSubsection_Glitch(IdecodChannelsSubsection.IdecodChannelsSubsection_Parts[k]);
                }
                this.IdecodChannelsSubsection_Alignment(IdecodChannelsSubsection.IdecodChannelsSubsection_Parts[k]);
                this.IdecodChannelsSubsection_Alignment(IdecodParams, IdecodChannelsSubsection.IdecodChannelsSubsection_Parts[k]);
            }
        }

        /// <summary>
        /// Returns the index of the first glitch record for this channel name, or -1 when there are
        /// no records or none match.
        /// </summary>
        public int IdecodChannelsSubsection_Alignment_GlitchsGetGlitch(IdecodChannelName IdecodChannel_Name)
        {
            if (IdecodChannelsSubsection_Glitchs.Count <= 0)
            {
                return -1;
            }
            int tempIndex = -1;
            for (int k = 0; k < IdecodChannelsSubsection_Glitchs.Count; k++)
            {
                IdecodChannelsSubsection_Glitch tempIdecodChannelsSubsection_Glitch = IdecodChannelsSubsection_Glitchs[k];
                if (tempIdecodChannelsSubsection_Glitch.IdecodChannel_Name == IdecodChannel_Name)
                {
                    tempIndex = k;
                    break;
                }
            }
            return tempIndex;
        }
    }
}
