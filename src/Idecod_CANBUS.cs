/*
 * Decodes CAN frames from a sampled bus line held as runs of one level.
 * IdecodChannelsSubsection_Alignment histograms the run widths, settles on a samples-per-bit
 * figure and labels every run with a whole bit count. _ExecuteDecod decodes only a segment
 * labelled this way, and its state machines turn runs into frame records that carry field values
 * and sample positions. For two-line capture, IdeodChannelsUnionAction first builds a combined
 * channel from chA and chB, which decoding later looks up by name. The screen mapping then
 * converts the stored position of every frame field into pixels.
 */
using System;
using System.Collections.Generic;

namespace DeCoderLibrary
{
    /// <summary>
    /// CAN总线解码算法
    /// </summary>
    public class Idecod_CANBUS : Idecod_Process
    {
        /// <summary>
        /// 联合操作是否成功，成功为真，失败为假，
        /// 用于解码失败的情况下，结束操作
        /// </summary>
        private bool Idecod_CANBUS_bUnionActionSuccessful = true;
        //联合操作
        public override void IdeodChannelsUnionAction()
        {
            //该值用来检查，联合操作是否成功
            //设置为成功，默认为真
            Idecod_CANBUS_bUnionActionSuccessful = true;
            //检查数据源数据是否为空
            if (IdecodChannelsToDigitalIsNull())
            {
                //设置为失败
                Idecod_CANBUS_bUnionActionSuccessful = false;
                //如是为空，则表示联合操作失败
                return;
            }
            //检查解码参数是否为空
            if (IdecodChannelsUnionGlobleIdecodParamsIsNull())
            {
                //设置为失败
                Idecod_CANBUS_bUnionActionSuccessful = false;
                //如是为空，则表示联合操作失败
                return;
            }
            // The success flag is set back to true on entry, so only the checks of the current
            // call decide it. Each failing check clears it, and _ExecuteDecod refuses two-line
            // decoding while it is false. The parameters are read only after their null check,
            // because SdLine below decides whether any combining is needed.
            CANParam _CANParam = IdecodChannelsUnion
                .UnionGlobleIdecodParams
                .IdecodParams_CANParam;
            //如果不是双通道则不执行，联合操作
            if (2 != _CANParam.SdLine)
            {
                // Leaving here is not a failure. The flag keeps the true value set on entry, and
                // single-line decoding never reads it because it works from chA alone.
                return;
            }
            //联合操作，将A的数字化数据和B的数字化数据进行联合运算
            //A = 1, B = 0; AB = 1;
            //A = 1, B = 1; AB = 0;
            //A = 0, B = 0; AB = 0;
            //A = 0, B = 1; AB = 0;
            // Both chA and chB must have digital data. If either is missing, dual-line decoding is
            // turned off through the flag.
            int _nA = IdecodChannelsToDigitalGetDigitalChannel(IdecodChannelName.chA);
            int _nB = IdecodChannelsToDigitalGetDigitalChannel(IdecodChannelName.chB);
            // -1 is the lookup's answer for a channel that has no digitized data. Every union
            // sample pairs A and B at the same index, so both channels must exist.
            if (-1 == _nA || -1 == _nB)
            {
                //设置为失败
                Idecod_CANBUS_bUnionActionSuccessful = false;
                return;
            }
            //chA数字化数据
            IdecodChannelsToDigitalClass _IdecodChannelsToDigitalClass_0
                = IdecodChannelsToDigital.IdecodChannelsToDigital_ChannelsDigital[_nA];
            //chB数字化数据
            IdecodChannelsToDigitalClass _IdecodChannelsToDigitalClass_1
                = IdecodChannelsToDigital.IdecodChannelsToDigital_ChannelsDigital[_nB];
            //检查chA和chB的数据长度是否为0
            if (_IdecodChannelsToDigitalClass_0.Idecodchannel.IdecodChannel_ListDatas.Count <= 0
                || _IdecodChannelsToDigitalClass_1.Idecodchannel.IdecodChannel_ListDatas.Count <= 0)
            {
                //设置为失败
                Idecod_CANBUS_bUnionActionSuccessful = false;
                // An empty channel leaves nothing to combine, so it counts as failure rather than
                // producing an empty union channel.
                return;
            }
            //检查两个数组的大小是否一致
            if (_IdecodChannelsToDigitalClass_0.Idecodchannel.IdecodChannel_ListDatas.Count
                != _IdecodChannelsToDigitalClass_1.Idecodchannel.IdecodChannel_ListDatas.Count)
            {
                // 设置为失败
                Idecod_CANBUS_bUnionActionSuccessful = false;
                // The loop below reads both lists with one counter. Lengths that differ would
                // leave samples unpaired or run past the shorter list, so the pair is refused
                // instead.
                return;
            }
            //添加联合通道
            IdecodChannelsToDigitalClass _IdecodChannelsToDigitalClass_Union
                = new IdecodChannelsToDigitalClass();
            // Threshold and value range come from chA alone; chB's settings play no part in the
            // union channel.
            _IdecodChannelsToDigitalClass_Union.bthreshold
                = _IdecodChannelsToDigitalClass_0.bthreshold;
            // _ExecuteDecod later searches the segmented channels for this fixed union name, so
            // renaming it here would make two-line decoding find nothing.
            _IdecodChannelsToDigitalClass_Union.Idecodchannel.IdecodChannelsNoodle_Type
                = IdecodChannelType.Analog;
            _IdecodChannelsToDigitalClass_Union.Idecodchannel.IdecodChannel_Name
                = IdecodChannelName.chAchB_Analog_Union;
            _IdecodChannelsToDigitalClass_Union.Idecodchannel.IdecodChannel_nMax
                = _IdecodChannelsToDigitalClass_0.Idecodchannel.IdecodChannel_nMax;
            _IdecodChannelsToDigitalClass_Union.Idecodchannel.IdecodChannel_nMin
                = _IdecodChannelsToDigitalClass_0.Idecodchannel.IdecodChannel_nMin;
            // This is chA's length, which equals chB's after the length check above.
            int _nCount = _IdecodChannelsToDigitalClass_0.Idecodchannel.IdecodChannel_ListDatas.Count;
            _IdecodChannelsToDigitalClass_Union
                .Idecodchannel
                .IdecodChannel_ListDatas.Clear();
            // Example: A = [1,1,0,0] and B = [0,1,0,1] give [1,0,0,0]. A sample becomes 1 only
            // where A is exactly 1 and B exactly 0; any other value on either side yields 0.
            for (int _n = 0; _n < _nCount; ++_n)
            {
                if (1 == _IdecodChannelsToDigitalClass_0.Idecodchannel.IdecodChannel_ListDatas[_n]
                        && _IdecodChannelsToDigitalClass_1.Idecodchannel.IdecodChannel_ListDatas[_n] == 0)
                {
                    _IdecodChannelsToDigitalClass_Union
                    .Idecodchannel
                    .IdecodChannel_ListDatas
                    .Add(1);
                }
                else
                {
                    _IdecodChannelsToDigitalClass_Union
                    .Idecodchannel
                    .IdecodChannel_ListDatas
                    .Add(0);
                }
            }
            // The union channel joins the shared digitized-channel list next to chA and chB, and
            // later processing of that list picks it up there.
            IdecodChannelsToDigital.IdecodChannelsToDigital_ChannelsDigital
                .Add(_IdecodChannelsToDigitalClass_Union);
        }
        /// <summary>
        /// 未经处理的键值对，
        /// 经过这一步骤后，会记录每个比特位的宽度以及数量，
        /// 然后通过过滤，然后删除里面出现较少的比特位以及出现的次数较少的数量
        /// </summary>
        private List<KeyValuePair<int, int>> UntreatedKeyVals = new List<KeyValuePair<int, int>>();
        /// <summary>
        /// 经过整理的键值对，删除出现较少的数量以及较少出现的比特位，根据出现的次数和比特位大小进行排序
        /// </summary>
        public List<KeyValuePair<int, int>> KeyVals = new List<KeyValuePair<int, int>>();
        /// <summary>
        /// 未经处理的键值对是否有值
        /// </summary>
        private bool bUntreatedKeyVals;
        /// <summary>
        /// 整理好的键值对是否有值
        /// </summary>
        private bool bKeyVals;
        /// <summary>
        /// 最小位宽
        /// </summary>
        private int Idecod_CANBUS_FilterBitMinWidth = 4;
        /// <summary>
        /// 最小出现次数
        /// </summary>
        private int Idecod_CANBUS_FilterLeastAppear;
        /// <summary>
        /// CAN筐算法
        /// </summary>
        private Idecod_BUSBaskets Idecod_CANBUSBaskets = new Idecod_BUSBaskets();
        /// <summary>
        /// 记录每个比特位的宽度以及数量
        /// </summary>
        private void FunInlineBitWidth(List<IdecodChannelsSubsectionCompr> _Compr)
        {
            {
                // Builds a width histogram in UntreatedKeyVals. In each pair the Key counts runs
                // and the Value is the run width in samples, the reverse of the usual roles, so
                // lookups search by Value. The list is expected to be empty on entry, and
                // IdecodChannelsSubsection_Alignment clears it just before the call. Example: runs
                // of 10, 10, 20, 10 and 30 samples give (3,10), (1,20) and (1,30).
                int datbw = 0;
                int i = 0;
                int _nCount = _Compr.Count;
                int index_0 = -1;
                for (int _n = 0; _n < _nCount; ++_n)
                {
                    i = 0;
                    //当前的比特位
                    datbw = _Compr[_n].count;
                    //根据比特位查询，它是否在UntreatedKeyVals中存在
                    index_0 = UntreatedKeyVals.FindIndex(x => x.Value == datbw);
                    if (-1 == index_0)//如果不存在则认为它的数量为1
                    {
                        i = 1;
                        // A width seen for the first time enters with a count of 1.
                        UntreatedKeyVals.Add(new KeyValuePair<int, int>(i, datbw));
                    }
                    else//如果存在则加一，然后更新当前的值
                    {
                        // KeyValuePair cannot be modified, so the entry is replaced by a new pair
                        // with the count raised by one. The width read back equals datbw.
                        datbw = UntreatedKeyVals[index_0].Value;
                        i = UntreatedKeyVals[index_0].Key + 1;
                        UntreatedKeyVals[index_0] = new KeyValuePair<int, int>(i, datbw);
                    }
                }
                // Any run adds an entry, so this exits only when the run list was empty, and
                // bUntreatedKeyVals stays false.
                if (UntreatedKeyVals.Count <= 0)
                {
                    return;
                }
                //排序，按出现的次数进行排序，倒叙
                UntreatedKeyVals.Sort((x, y) =>
                {
                    // Puts the most frequent width first. List.Sort is not stable, so widths with
                    // equal counts may come out in any order.
                    return y.Key.CompareTo(x.Key);
                });
            }
            // Set only after a non-empty histogram exists. While it is false, the alignment step
            // stops without filtering.
            bUntreatedKeyVals = true;
        }
        /// <summary>
        /// 进行过滤
        /// </summary>
        private void FunInlineFilter(List<KeyValuePair<int, int>> _pKeyVals)
        {
            // Turns the histogram into the filtered width list KeyVals and fills the baskets that
            // fix the segment's samples-per-bit figure. The steps run in order: drop narrow
            // widths, drop rare widths, sort by frequency, take the most frequent width as a first
            // base, possibly correct it from the two narrowest common widths, then sort widths
            // into baskets of 1 to 10 bits. KeyVals is appended to, so the caller clears it first.
            // bKeyVals turns true only when both removal steps leave something.
            int _nCount = _pKeyVals.Count;
            int i = 0;
            //计算步骤1：删除比特位太小的值
            for (; i < _nCount; ++i)
            {
                KeyValuePair<int, int> _Kv = _pKeyVals[i];
                // The test is strictly greater than the minimum width of 4, so runs of 4 samples
                // or fewer never reach KeyVals. Example: widths 3, 4, 5 and 12 keep only 5 and 12.
                // The histogram's order, most frequent first, carries over.
                if (_Kv.Value > Idecod_CANBUS_FilterBitMinWidth)
                {
                    KeyVals.Add(new KeyValuePair<int, int>(_pKeyVals[i].Key, _pKeyVals[i].Value));
                }
            }
            _nCount = KeyVals.Count;
            if (_nCount <= 0)
            {
                // Every width was at or below the minimum, so bKeyVals stays false and the segment
                // gets no amendment.
                return;
            }
            //计算步骤2：删除出现次数不大于最小出现次数的值
            i = _nCount - 1;//索引从0开始
            // Walking from the end lets entries be removed without skipping the one that slides
            // into the freed index.
            for (; i >= 0; --i)
            {
                KeyValuePair<int, int> _Kv = KeyVals[i];
                // Idecod_CANBUS_FilterLeastAppear is never assigned in this class, so it keeps its
                // default 0. Since every count is at least 1, no entry is removed. A higher value
                // would drop widths seen that many times or fewer.
                if (_Kv.Key <= Idecod_CANBUS_FilterLeastAppear)
                {
                    // Remove takes out the first pair equal to this one. Widths are unique, so
                    // that is exactly the entry at i.
                    KeyVals.Remove(KeyVals[i]);
                }
            }
            _nCount = KeyVals.Count;
            if (_nCount <= 0)
            {
                return;
            }
            //排序
            KeyVals.Sort((x, y) =>
            {
                // Sorted by count, descending, again, so KeyVals[0] is the most frequent width
                // from here on.
                return y.Key.CompareTo(x.Key);
            });
            // nBasenumber is the working samples-per-bit figure. It starts as the most frequent
            // width and may be corrected from the two narrowest common widths. Basket 1 is filled
            // using that first estimate. Baskets 2 to 10 use the mean width of basket 1 when that
            // basket caught anything, and the first estimate otherwise.
            float nBasenumber = 0;//筐的大小
            // _nWidthSum takes the summed widths each basket call returns. Basket 1's sum divided
            // by its entry count becomes the new base and is stored in the baskets' nBasenumber.
            // Example: base 10 with basket 1 holding widths 10 and 11 gives 21 / 2 = 10.5. The
            // mean is over distinct widths, not weighted by how many runs had each one.
            float _nWidthSum = 0;
            //筐1的次数
            KeyValuePair<int, int> _kv0 = KeyVals[0];
            // The most frequent width is the first estimate of one bit. Everything after this
            // divides widths by the current estimate.
            nBasenumber = _kv0.Value;
            // A single width offers no ratio to check, so the correction is skipped and that width
            // is the base.
            if (KeyVals.Count >= 2)
            {
                //排序
                List<KeyValuePair<int, int>> _pKeyVals_0 = new List<KeyValuePair<int, int>>();
                //首先将过滤出来的值，中的次数小于3的过滤掉，列入计算的值
                for (i = 0; i < _nCount; ++i)
                {
                    KeyValuePair<int, int> _kv = KeyVals[i];
                    // Only widths seen at least 3 times take part in the correction, so isolated
                    // runs of odd width cannot steer the base.
                    if (_kv.Key >= 3)
                    {
                        _pKeyVals_0.Add(new KeyValuePair<int, int>(KeyVals[i].Key, KeyVals[i].Value));
                    }
                }
                // Two such widths are needed to form a ratio; with fewer, the most frequent width
                // stands.
                if (_pKeyVals_0.Count >= 2)
                {
                    //排序，按比特位宽度进行
                    _pKeyVals_0.Sort((x, y) =>
                    {
                        // Sorted ascending by width. Index 0 holds the narrowest width and is
                        // passed as KV_1; index 1 holds the next narrowest and is passed as KV_0.
                        return x.Value.CompareTo(y.Value);
                    });
                    //筛选比特位1
                    KeyValuePair<int, int> KV_0 = _pKeyVals_0[1];
                    //筛选比特位0
                    KeyValuePair<int, int> KV_1 = _pKeyVals_0[0];
                    //进行比特位的校正计算，目的：校正基准筐的大小
                    FunInlineBasketCorrectTheRealBitWidth(KV_0, KV_1, ref nBasenumber);
                }
            }
            //第一次筐计算，筐1-1
            _nWidthSum = FunInlineBasket(nBasenumber, _nCount, 1, Idecod_CANBUSBaskets.Basket_1);
            //如果筐1不为0
            if (Idecod_CANBUSBaskets.Basket_1.Basket.Count > 0)
            {
                //如果筐1-1的数量大于零，则更新筐大小，更新筐大小
                nBasenumber = _nWidthSum / Idecod_CANBUSBaskets.Basket_1.Basket.Count;
                //保存
                Idecod_CANBUSBaskets.nBasenumber = nBasenumber;
                //根据新的筐的大小继续进行计算，筐1-2
                _nWidthSum = FunInlineBasket(nBasenumber, _nCount, 2, Idecod_CANBUSBaskets.Basket_2);
            }
            //筐1-3
            _nWidthSum = FunInlineBasket(nBasenumber, _nCount, 3, Idecod_CANBUSBaskets.Basket_3);
            //筐1-4
            _nWidthSum = FunInlineBasket(nBasenumber, _nCount, 4, Idecod_CANBUSBaskets.Basket_4);
            //筐1-5
            _nWidthSum = FunInlineBasket(nBasenumber, _nCount, 5, Idecod_CANBUSBaskets.Basket_5);
            //筐1-6
            _nWidthSum = FunInlineBasket(nBasenumber, _nCount, 6, Idecod_CANBUSBaskets.Basket_6);
            //筐1-7
            _nWidthSum = FunInlineBasket(nBasenumber, _nCount, 7, Idecod_CANBUSBaskets.Basket_7);
            //筐1-8
            _nWidthSum = FunInlineBasket(nBasenumber, _nCount, 8, Idecod_CANBUSBaskets.Basket_8);
            //筐1-9
            _nWidthSum = FunInlineBasket(nBasenumber, _nCount, 9, Idecod_CANBUSBaskets.Basket_9);
            //筐1-10
            _nWidthSum = FunInlineBasket(nBasenumber, _nCount, 10, Idecod_CANBUSBaskets.Basket_10);
            //处理筐1中不存在的值
            if (Idecod_CANBUSBaskets.Basket_1.Basket.Count > 0)
            {
                // Widths that survived filtering but fell into none of the ten baskets are
                // gathered in Basket_X. A -1 from the lookup means no basket holds the width. This
                // collection happens only when basket 1 is non-empty.
                int BitWidth = 0;
                int _nX = -1;
                for (i = 0; i < _nCount; ++i)
                {
                    BitWidth = KeyVals[i].Value;
                    _nX = Idecod_CANBUSBaskets.Idecod_BUSBaskets_FindVal_ToBUSBasketsBitWid(BitWidth);
                    if (-1 == _nX)
                    {
                        Idecod_CANBUSBaskets.Basket_X.PushBUSBasketVal(BitWidth);
                    }
                }
            }
            // Set even when basket 1 stayed empty, so the amendment step runs with whatever the
            // baskets hold.
            bKeyVals = true;
        }
        /// <summary>
        /// 筐，位宽计算
        /// </summary>
        /// <param name="nBasenumber">基数</param>
        /// <param name="_nKeyValsCnt">整理后的键值对的数量</param>
        /// <param name="_nMultipleNumber">倍数</param>
        /// <param name="_Basket">传入的筐</param>
        private float FunInlineBasket(float nBasenumber, int _nKeyValsCnt, float _nMultipleNumber,
            Idecod_BUSBasket _Basket)
        {
            // Fills one basket with every width in KeyVals whose ratio to the base lies within the
            // bit tolerance of the given multiple, and returns the sum of the widths taken.
            // Example with an assumed tolerance of 0.3 and base 10: multiple 2 accepts ratios 1.7
            // to 2.3, which means widths 17 to 23. From a tolerance of 0.5 upward, the windows of
            // neighbouring multiples touch or overlap, and a width can land in two baskets.
            _Basket.Idecod_BUSBasketInit();
            float nMaxVal = 0;//次数最大值
            nMaxVal = _nMultipleNumber + IdecodChannelsSubsection_Alignment_Glitch
                .IdecodChannelsSubsection_Alignment_Glitch_nP_BitTolerance;
            //对倍数的最大值进行约束
            if (nMaxVal >= float.MaxValue)
            {
                // Caps the upper ratio at float.MaxValue. This matters only if the tolerance
                // pushes the sum to infinity.
                nMaxVal = float.MaxValue;
            }
            float nMinVal = 0;//次数最小值
            nMinVal = _nMultipleNumber - IdecodChannelsSubsection_Alignment_Glitch
                .IdecodChannelsSubsection_Alignment_Glitch_nP_BitTolerance;
            //对倍数的最小值进行约束
            if (nMinVal <= 0)
            {
                // A tolerance larger than the multiple would give a negative lower bound. It is
                // raised to 0, and the window for multiple 1 then starts there.
                nMinVal = 0;
            }
            int i = 0;
            int _nCountVal = 0;
            float _nP = 0;
            float sum = 0;
            // _nKeyValsCnt must not exceed KeyVals.Count, because KeyVals is indexed directly.
            // FunInlineFilter passes the count taken after filtering.
            for (; i < _nKeyValsCnt; ++i)
            {
                _nCountVal = KeyVals[i].Value;
                // An integer width over a float base yields a float ratio. For example, 21 / 10.5
                // = 2.0, which multiple 2 accepts for any tolerance.
                _nP = _nCountVal / nBasenumber;
                if (_nP >= nMinVal && _nP <= nMaxVal)
                {
                    _Basket.PushBUSBasketVal(_nCountVal);
                    sum += _nCountVal;
                }
            }
            // FunInlineFilter divides basket 1's sum by its entry count to get the refined base.
            return sum;
        }
        /// <summary>
        /// 筐位宽计算之比特位校正
        /// </summary>
        /// <param name="KV_0">比特位1</param>
        /// <param name="KV_1">比特位0</param>
        /// <param name="nBaseNumber">数量基本参考量</param>
        private void FunInlineBasketCorrectTheRealBitWidth(KeyValuePair<int, int> KV_0,
            KeyValuePair<int, int> KV_1, ref float nBaseNumber)
        {
            //如果这两个出现的次数都大于等于5，则进行下一步的校正
            if (KV_0.Key >= 5 && KV_1.Key >= 5)
            {
                // Corrects the base from the two narrowest common widths. When both occur at least
                // 5 times and the wider is close to a whole multiple of the narrower (2 to 9,
                // within ±0.25), the narrower is taken as one bit. Example: widths 10 and 20 seen
                // 6 and 8 times give ratio 2.0, inside 1.75 to 2.25, so the base becomes 10.
                // Widths 10 and 25 give 2.5, no multiple matches, and the base is left untouched.
                // The same happens when either count is below 5.
                float _nP = 0.25f;//0.25
                float _nP_0 = 0f;
                float _nP_1 = 0f;//倍率，1/0
                float _nP_Ratio = 0f;//计算记录比特位比值用的,最小为1，最大为9
                bool bBitHigh = true;//比特位的高低，1为高电平，0为低电平
                // The ratio is always larger over smaller, so it is at least 1. bBitHigh remembers
                // which argument was wider, so that the narrower one is picked on a match.
                if (KV_0.Value >= KV_1.Value)
                {
                    _nP_Ratio = (float)KV_0.Value / KV_1.Value;
                    bBitHigh = true;
                }
                else
                {
                    _nP_Ratio = (float)KV_1.Value / KV_0.Value;
                    bBitHigh = false;
                }
                // The windows n ± 0.25 for neighbouring n never overlap, so at most one multiple
                // can match. Ratios between them, such as 2.5 or 3.3, change nothing.
                for (int n = 2; n < 10; ++n)
                {
                    _nP_0 = n - _nP;
                    _nP_1 = n + _nP;
                    if (_nP_Ratio >= _nP_0 && _nP_Ratio <= _nP_1)
                    {
                        if (bBitHigh)
                        {
                            nBaseNumber = KV_1.Value;
                            break;
                        }
                        else
                        {
                            nBaseNumber = KV_0.Value;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Prepares one segment for decoding: measures run widths, filters them into KeyVals and
        /// the baskets, then labels every run with a bit count. Each stage ends the chain when it
        /// produced nothing, and the segment is then left without the amend flag that _ExecuteDecod
        /// requires. KeyVals and bKeyVals are cleared only once the histogram exists, so after an
        /// earlier return they still hold the previous segment's values.
        /// </summary>
        public override void IdecodChannelsSubsection_Alignment(IdecodChannelsSubsectionPart _Spart)
        {
            Idecod_CANBUSBaskets.Idecod_BUSBasketInit();
            bUntreatedKeyVals = false;//清0
            UntreatedKeyVals.Clear();
            //检查段段数据是否有值
            if (_Spart.IdecodChannelsSubsectionPart_Comprs.Count <= 0)
            {
                return;
            }
            /*
            * 内敛函数，用来计算，该段数据比特位的大小以及比特位，
            * 出现比特位的次数，
            *
            * 该函数执行完毕后，会将结果保存到：
            * UntreatedKeyVals中
            */
            this.FunInlineBitWidth(_Spart.IdecodChannelsSubsectionPart_Comprs);
            // False only when the segment produced no width at all.
            if (!bUntreatedKeyVals)
            {
                return;
            }
            bKeyVals = false;//清0
            KeyVals.Clear();//清0
            /*
             * 内敛函数，用来过滤掉不需要的比特位，
             *
             * 该函数执行完毕后，会将结果保存到：
             * KeyVals
             */
            FunInlineFilter(UntreatedKeyVals);
            // False when filtering removed every width.
            if (!bKeyVals)
            {
                return;
            }
            IdecodChannelsSubsection_Amend(_Spart);
        }
        /// <summary>
        /// Labels each run of the segment with a bit count. The run's width is looked up among the
        /// basket contents and, failing that, by the approximate lookup against the base; any
        /// result other than -1 is used as the run's bit count. The run then gets IsFix, BitWidth
        /// and AmendCnt, which is the bit count times the base, truncated: a lookup of 3 with base
        /// 10.5 gives 31. Runs that neither lookup finds keep their fields unchanged.
        /// </summary>
        private void IdecodChannelsSubsection_Amend(IdecodChannelsSubsectionPart _Spart)
        {
            int _nCount = _Spart.IdecodChannelsSubsectionPart_Comprs.Count;
            //设置为假，检查，是否修改了值
            bool bAmend = false;
            int datbw = 0;
            int index = -1;
            for (int i = 0; i < _nCount; ++i)
            {
                // count is the run width in samples, the same quantity the histogram was built
                // from.
                datbw = _Spart.IdecodChannelsSubsectionPart_Comprs[i].count;
                //从BUSBaskets中检查值是否存在
                index = Idecod_CANBUSBaskets.Idecod_BUSBaskets_FindVal_ToBUSBasketsBitWid(datbw);
                if (-1 == index)
                {
                    //通过公式近似检查一次值是否存在
                    index = Idecod_CANBUSBaskets.Idecod_BUSBaskets_FindVal_ToBUSBasketsBitWid_X(datbw,
                        Idecod_CANBUSBaskets.nBasenumber);
                }
                if (-1 != index)
                {
                    //表示成功找到了对应的返回值
                    //将值赋给
                    _Spart.IdecodChannelsSubsectionPart_Comprs[i].IsFix = true;
                    _Spart.IdecodChannelsSubsectionPart_Comprs[i].AmendCnt
                        = (int)(index * Idecod_CANBUSBaskets.nBasenumber);
                    //将值赋给
                    _Spart.IdecodChannelsSubsectionPart_Comprs[i].BitWidth = index;
                    bAmend = true;
                }
            }
            //检查是否补偿过
            if (bAmend)
            {
                // The segment flag is only ever raised here, never lowered. A segment where no run
                // matched keeps whatever value it had.
                _Spart.bIdecodChannelAmend = bAmend;
            }
        }
        /// <summary>
        /// Flips the level of every run in place with XOR 1, turning 0 into 1 and 1 into 0; for
        /// example, levels 0,1,1,0 become 1,0,0,1. Because it changes the shared segment, a second
        /// call restores the original levels. Idecod_CANBUS_Solve guards it with bChangeLine so
        /// that both parsers see exactly one flip.
        /// </summary>
        private void Idecod_CANBUS_Overturn(IdecodChannelsSubsectionPart _channelsSubsectionPart)
        {
            int _nCount = _channelsSubsectionPart.IdecodChannelsSubsectionPart_Comprs.Count;
            for (int i = 0; i < _nCount; ++i)
            {
                _channelsSubsectionPart.
                    IdecodChannelsSubsectionPart_Comprs[i]
                        .data
                        = (byte)(_channelsSubsectionPart
                .IdecodChannelsSubsectionPart_Comprs[i]
                .data ^ 1);
            }
        }

        /// <summary>
        /// Scans the labelled runs for CAN data frames (RTR 0, with a data field). It tries the
        /// standard layout first and, when no end of frame is reached, the extended layout from the
        /// same start. A frame may start at an unowned 0 run followed by an unowned non-zero run.
        /// Each run feeds BitWidth bits of its own level to the state machine, less a leading stuff
        /// bit. A completed frame goes to CAN_Result_1 and its runs are marked IsOwner, so later
        /// starts and the remote-frame parser skip them. Returns whether any frame was completed.
        /// </summary>
        private bool Idecod_CANBUS_Solve_1(CANParam _CANParam,
            IdecodChannelsSubsectionPart _channelsSubsectionPart,
            CAN_RESULT _canResult)
        {
            //true为过滤掉后续的7帧
            //false为正常
            bool b7Frame = false;
            // Samples per bit, truncated: a base of 10.5 becomes 10. Field ends that fall inside a
            // run are estimated from this figure, so the truncation makes them fall slightly
            // early.
            int Intervallength = (int)Idecod_CANBUSBaskets.nBasenumber;
            List<IdecodChannelsSubsectionCompr> _Compr = _channelsSubsectionPart.IdecodChannelsSubsectionPart_Comprs;
            int _nCount = _Compr.Count;
            for (int _index = 0; _index < _nCount; ++_index)
            {
                //检查该GROUP是否为0，以及该GROUP是否分配了
                //如果分配了则选择下一个GROUP
                if (!_Compr[_index].IsOwner
                    && _Compr[_index].data == 0) //开头肯定为0
                {
                    // With IdPenaltyZone set to 1, only a 0 run exactly 5 bits wide may start a
                    // frame, which is a start of frame followed by four 0 identifier bits. Other 0
                    // runs are passed over.
                    if (1 == _CANParam.IdPenaltyZone && 5 != _Compr[_index].BitWidth)
                    {
                        continue;
                    }
                    // A start needs a following run, so at the last run the scan of this segment
                    // ends.
                    if (_index + 1 >= _nCount)
                    {
                        break;
                    }
                    //检查下一个GROUP是否有值，也分配了
                    if (!_Compr[_index + 1].IsOwner
                        && (_Compr[_index + 1].data != 0)) //开头肯定为1
                    {
                        // Each candidate start gets its own result object and fresh counters;
                        // nothing carries over from an earlier candidate.
                        bool bFindEof = false;
                        CAN_RESULT_1 RESULE_STRUCT = new CAN_RESULT_1();
                        //状态机状态
                        int _nMachineState = 0;
                        //数据宽度
                        int _nBitWidthOld = 0;
                        //数据宽度限制
                        int _nBitWidthOldMax = 1;
                        // _iStart is where both the stuffing pass and the field walk begin. On
                        // success it is also the first run marked owned.
                        int _iStart = _index;
                        int i = 0;
                        //多余比特校正
                        int nBitError = 0;
                        //数据位
                        int _datbits = 0;
                        //数据字节
                        int _dat = 0;
                        //数据字节位宽
                        int _datbitswidth = 0;
                        bool bBreak = false;
                        bool bFirst = true;
                        bool bFirst7E = false;
                        //寻找BitStuffing
                        for (i = _iStart; i < _nCount; ++i)
                        {
                            // Marks stuff bits. CAN inserts a bit of opposite level after five
                            // equal bits, and that bit starts the next run, so the run after any
                            // 5-bit run is flagged BitFill. If the flagged run is itself 5 bits
                            // wide, the run after it is flagged too. Example: widths 5, 1, 3, 5, 2
                            // flag the runs at offsets 1 and 4. The pass runs to the end of the
                            // segment, not just to the end of this frame.
                            if (!bFirst7E)
                            {
                                if (5 == _Compr[i].BitWidth)
                                {
                                    bFirst7E = true;
                                }
                            }
                            else
                            {
                                _Compr[i].BitFill = true;
                                bFirst7E = false;
                                if (5 == _Compr[i].BitWidth)
                                {
                                    bFirst7E = true;
                                }
                            }
                        }
                        // The counters are set back to their start values before the field walk,
                        // whatever the stuffing pass did.
                        _nMachineState = 0;
                        _nBitWidthOldMax = 1;
                        _datbitswidth = 0;
                        nBitError = 0;
                        for (i = _iStart; i < _nCount; ++i)
                        {
                            // Meeting a run owned by an earlier frame ends this attempt, so two
                            // decoded frames never share a run.
                            if (_Compr[i].IsOwner)
                            {
                                //找到重合的数据，过滤掉
                                bBreak = true;
                                break;
                            }
                            // nBitError is the index of the current bit inside the run. The
                            // do-while advances it until it reaches BitWidth, and it starts at 1
                            // when the run's first bit is a dropped stuff bit.
                            nBitError = 0;
                            //找到插入的0
                            if (bFirst && _Compr[i].BitFill)
                            {
                                //这里表示，如果开始位就出现插入的0，则删除这个0
                                //保存插入0起
                                //继续往下寻找
                                if (1 == _Compr[i].BitWidth)
                                {
                                    /* 如果一个组中的数据全部为0，则直接跳过 */
                                    continue;
                                }
                                //如果该数据宽度大于1，那就只删除一个比特1
                                else
                                {
                                    // The run begins with a stuff bit followed by data bits of the
                                    // same level, so parsing starts at bit 1. _nBitWidthOld counts
                                    // the dropped bit so that estimated field ends still cover its
                                    // time. Example: a flagged run of width 3 contributes 2 data
                                    // bits. A flagged run of width 1 is all stuff and is skipped
                                    // whole by the continue above.
                                    nBitError = 1;
                                    _nBitWidthOld++;
                                }
                            }
                            //否则的话，就不需要保存插入0起
                            bBreak = false;
                            // Feeds the run's level into the state machine once per bit. When a
                            // field completes mid-run, the remaining bits of the same run go
                            // straight on to the next state. Example: a 0 run of width 3 at the
                            // start gives the start-of-frame bit and then two 0 identifier bits.
                            do
                            {
                                switch (_nMachineState)
                                {
                                    // State 0, start of frame, must be a 0 bit. Its end is the
                                    // run's own end only when the run is one bit wide. Otherwise
                                    // it is one bit time after the start, because the rest of the
                                    // run already belongs to the identifier.
                                    case 0:
                                        if (_Compr[i].data != 0)//错,开头为0
                                        {
                                            bBreak = true;
                                            break;
                                        }
                                        RESULE_STRUCT.s_start = _Compr[i].dis_s;
                                        RESULE_STRUCT.s_val = 0;
                                        _datbits++;
                                        if (1 == _Compr[i].BitWidth)
                                        {
                                            RESULE_STRUCT.s_end = _Compr[i].dis_e;
                                        }
                                        else
                                        {
                                            RESULE_STRUCT.s_end = RESULE_STRUCT.s_start + (_datbits + _nBitWidthOld) * Intervallength;
                                        }
                                        _nMachineState++;
                                        // _nBitWidthOldMax is how many bits the next state
                                        // collects before it moves on: here, 11 identifier bits.
                                        _nBitWidthOldMax = 11;
                                        _datbits = 0;
                                        _nBitWidthOld = 0;
                                        RESULE_STRUCT.identify_start = RESULE_STRUCT.s_end;
                                        break;
                                    //状态机状态开始
                                    case 1://接收一个字节
                                        // Identifier bits are shifted in most significant first;
                                        // levels 1, 0, 1 leave 5 in the low three bits.
                                        RESULE_STRUCT.identify_val <<= 1;
                                        RESULE_STRUCT.identify_val |= _Compr[i].data;
                                        _datbits++;
                                        if (_datbits == _nBitWidthOldMax)//循环11次
                                        {
                                            // The identifier ends on the run's last bit exactly
                                            // when the bit index plus 1 equals BitWidth, and then
                                            // the run's own end position is used. Otherwise the
                                            // end is estimated as start + (bits + dropped stuff
                                            // bits) × samples per bit, e.g. 100 + (11 + 1) × 10 =
                                            // 220.
                                            if (nBitError + 1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.identify_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.identify_end = RESULE_STRUCT.identify_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 1;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.std_rtr_start = RESULE_STRUCT.identify_end;
                                        }
                                        break;
                                    case 2:
                                        // RTR must be 0, the value of a data frame. An extended
                                        // frame has its SRR bit, a 1, in this position, so it
                                        // fails here and is taken up by the extended retry further
                                        // down.
                                        if (_Compr[i].data != 0)//错,RTR
                                        {
                                            bBreak = true;
                                            break;
                                        }
                                        RESULE_STRUCT.std_rtr_val = 0;
                                        _datbits++;
                                        // A single-bit field takes the run's end only when the
                                        // whole run is this bit. A wider run shares its time with
                                        // the following fields, so the end is estimated instead.
                                        if (1 == _Compr[i].BitWidth)
                                        {
                                            RESULE_STRUCT.std_rtr_end = _Compr[i].dis_e;
                                        }
                                        else
                                        {
                                            RESULE_STRUCT.std_rtr_end = RESULE_STRUCT.std_rtr_start + (_datbits + _nBitWidthOld) * Intervallength;
                                        }
                                        _nMachineState++;
                                        _nBitWidthOldMax = 1;
                                        _datbits = 0;
                                        _nBitWidthOld = 0;
                                        RESULE_STRUCT.std_ide_start = RESULE_STRUCT.std_rtr_end;
                                        break;
                                    case 3:
                                        // IDE must be 0, which marks the standard 11-bit
                                        // identifier layout.
                                        if (_Compr[i].data != 0)//错,RTR
                                        {
                                            bBreak = true;
                                            break;
                                        }
                                        RESULE_STRUCT.std_ide_val = 0;
                                        _datbits++;
                                        if (1 == _Compr[i].BitWidth)
                                        {
                                            RESULE_STRUCT.std_ide_end = _Compr[i].dis_e;
                                        }
                                        else
                                        {
                                            RESULE_STRUCT.std_ide_end = RESULE_STRUCT.std_ide_start + (_datbits + _nBitWidthOld) * Intervallength;
                                        }
                                        _nMachineState++;
                                        _nBitWidthOldMax = 1;
                                        _datbits = 0;
                                        _nBitWidthOld = 0;
                                        RESULE_STRUCT.std_r0_statrt = RESULE_STRUCT.std_ide_end;
                                        break;
                                    case 4:
                                        // Reserved bit r0 must be 0; the next state collects the 4
                                        // DLC bits.
                                        if (_Compr[i].data != 0)//错,RTR
                                        {
                                            bBreak = true;
                                            break;
                                        }
                                        RESULE_STRUCT.std_r0_val = 0;
                                        _datbits++;
                                        if (1 == _Compr[i].BitWidth)
                                        {
                                            RESULE_STRUCT.std_r0_end = _Compr[i].dis_e;
                                        }
                                        else
                                        {
                                            RESULE_STRUCT.std_r0_end = RESULE_STRUCT.std_r0_statrt + (_datbits + _nBitWidthOld) * Intervallength;
                                        }
                                        _nMachineState++;
                                        _nBitWidthOldMax = 4;
                                        _datbits = 0;
                                        _nBitWidthOld = 0;
                                        RESULE_STRUCT.std_dlc_start = RESULE_STRUCT.std_r0_end;
                                        break;
                                    case 5:
                                        // DLC bits arrive most significant first; levels 1, 0, 0,
                                        // 0 give 8.
                                        RESULE_STRUCT.std_dlc_val <<= 1;
                                        RESULE_STRUCT.std_dlc_val |= _Compr[i].data;
                                        _datbits++;
                                        if (_datbits == _nBitWidthOldMax)//循环4次
                                        {
                                            if (nBitError + 1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.std_dlc_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.std_dlc_end = RESULE_STRUCT.std_dlc_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            // The data field length is DLC × 8 bits. Example: DLC
                                            // 8 gives 64 bits, and so does a 4-bit DLC above 8.
                                            _nBitWidthOldMax = Math.Min(RESULE_STRUCT.std_dlc_val, 8) * 8;
                                            // _dat and _datbitswidth build one data byte at a
                                            // time. Starting them at zero keeps bits of earlier
                                            // fields out of the first byte.
                                            _dat = 0;
                                            _datbitswidth = 0;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.data_start = RESULE_STRUCT.std_dlc_end;
                                        }
                                        break;
                                    case 6:
                                        //数据长度为0则出错
                                        if (RESULE_STRUCT.std_dlc_val <= 0)
                                        {
                                            // With DLC 0 this state gives up on its first bit, so
                                            // a data frame with DLC 0 produces no standard record
                                            // here.
                                            bBreak = true;
                                            break;
                                        }
                                        // Data bits fill _dat most significant first, and every
                                        // eighth bit appends a completed byte to data_val.
                                        // Example: DLC 2 means 16 bits and two entries in
                                        // data_val.
                                        _dat = _dat << 1 | _Compr[i].data;
                                        _datbitswidth++;
                                        if (8 == _datbitswidth)//每8位保存一个字节
                                        {
                                            RESULE_STRUCT.data_val.Add(_dat);
                                            _dat = _datbitswidth = 0;
                                        }
                                        _datbits++;
                                        if (_datbits == _nBitWidthOldMax)
                                        {
                                            if (nBitError + 1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.data_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.data_end = RESULE_STRUCT.data_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            // Next come 15 CRC bits, stored as read. Nothing in
                                            // this class checks them against the frame contents.
                                            _nBitWidthOldMax = 15;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.crcSequence_start = RESULE_STRUCT.data_end;
                                        }
                                        break;
                                    case 7:
                                        RESULE_STRUCT.crcSequence_val <<= 1;
                                        RESULE_STRUCT.crcSequence_val |= _Compr[i].data;
                                        _datbits++;
                                        if (_datbits == _nBitWidthOldMax)//循环15次
                                        {
                                            if (nBitError + 1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.crcSequence_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.crcSequence_end = RESULE_STRUCT.crcSequence_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 1;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.crcBorder_start = RESULE_STRUCT.crcSequence_end;
                                        }
                                        break;
                                    // CRC delimiter: it must be 1, and a 0 ends the attempt.
                                    case 8:
                                        //如果不满足，就不能赋值，
                                        if (1 != _Compr[i].data)//错,RTR
                                        {
                                            bBreak = true;
                                            break;
                                        }
                                        RESULE_STRUCT.crcBorder_val = 1;
                                        _datbits++;
                                        if (1 == _Compr[i].BitWidth)
                                        {
                                            RESULE_STRUCT.crcBorder_end = _Compr[i].dis_e;
                                        }
                                        else
                                        {
                                            RESULE_STRUCT.crcBorder_end = RESULE_STRUCT.crcBorder_start + (_datbits + _nBitWidthOld) * Intervallength;
                                        }
                                        // CAN bit stuffing ends with the CRC sequence. From here
                                        // on bFirst is false, so runs flagged BitFill are read as
                                        // ordinary bits.
                                        bFirst = false;
                                        _nMachineState++;
                                        _nBitWidthOldMax = 1;
                                        _datbits = 0;
                                        _nBitWidthOld = 0;
                                        RESULE_STRUCT.ackSlot_start = RESULE_STRUCT.crcBorder_end;
                                        break;
                                    case 9:
                                        // ACK slot: either level is accepted and recorded, so
                                        // frames that nobody acknowledged still decode.
                                        RESULE_STRUCT.ackSlot_val = _Compr[i].data;
                                        _datbits++;
                                        if (1 == _Compr[i].BitWidth)
                                        {
                                            RESULE_STRUCT.ackSlot_end = _Compr[i].dis_e;
                                        }
                                        else
                                        {
                                            RESULE_STRUCT.ackSlot_end = RESULE_STRUCT.ackSlot_start + (_datbits + _nBitWidthOld) * Intervallength;
                                        }
                                        _nMachineState++;
                                        _nBitWidthOldMax = 1;
                                        _datbits = 0;
                                        _nBitWidthOld = 0;
                                        RESULE_STRUCT.ackBorder_start = RESULE_STRUCT.ackSlot_end;
                                        break;
                                    case 10:
                                        //如果不满足，就不能赋值，
                                        if (1 != _Compr[i].data)//错,RTR
                                        {
                                            bBreak = true;
                                            break;
                                        }
                                        RESULE_STRUCT.ackBorder_val = 1;
                                        _datbits++;
                                        if (1 == _Compr[i].BitWidth)
                                        {
                                            RESULE_STRUCT.ackBorder_end = _Compr[i].dis_e;
                                        }
                                        else
                                        {
                                            RESULE_STRUCT.ackBorder_end = RESULE_STRUCT.ackBorder_start + (_datbits + _nBitWidthOld) * Intervallength;
                                        }
                                        RESULE_STRUCT.eof_start = RESULE_STRUCT.ackBorder_end;
                                        // End of frame is accepted when at least 7 bits of the
                                        // current run remain from the ACK delimiter on, the
                                        // delimiter included. Example: a 1 run of BitWidth 12
                                        // entered here at index 0 gives 12 ≥ 7. A shorter run
                                        // makes this state repeat for each remaining bit, and the
                                        // next run, of the other level, then ends the attempt.
                                        if (_Compr[i].BitWidth - nBitError >= 7)
                                        {
                                            bFindEof = true;
                                            if (!b7Frame)
                                            {
                                                b7Frame = true;
                                            }
                                            bBreak = true;
                                        }
                                        break;
                                }

                                if (bBreak)
                                {
                                    break;
                                }
                                nBitError++;
                            } while (nBitError < _Compr[i].BitWidth);

                            if (bBreak)
                            {
                                break;
                            }
                        } //寻找BitStuffing
                          /*
                           * 情况1：找到一组数据
                           * 过滤：将这个数据包中的组数据设置为IsOwner = true;
                           */
                          //保存
                        if (bFindEof)
                        {
                            // i still points at the run where the end of frame was seen, because
                            // the walk was left by break. That run's end closes the frame.
                            RESULE_STRUCT.eof_end = _Compr[i].dis_e;
                            RESULE_STRUCT.standard_Or_extension = 1;
                            // * 保存完毕后，将找到的组IsOwner设置为True
                            _canResult.CAN_Result_1.Add(RESULE_STRUCT);
                            //过滤掉后面出现重合的数据
                            int _nCount_temp = i;
                            // Runs from the start up to, but not including, the end-of-frame run
                            // become owned, so later candidates and the other parser skip them.
                            for (i = _iStart; i < _nCount_temp; ++i)
                            {
                                _Compr[i].IsOwner = true;
                            }
                        }
                        //找到插入的1，并且没有找到对的情况下进行剔除操作
                        for (i = _iStart; i < _nCount; ++i)
                        {
                            // Stuff marks stay only on runs now owned by a frame and are cleared
                            // on all others. The next candidate, or the extended retry below,
                            // rebuilds them from its own start.
                            if (!_Compr[i].IsOwner && _Compr[i].BitFill)
                            {
                                _Compr[i].BitFill = false;
                            }
                        }
                        // The standard parse found no EOF, so try an extended frame from the same
                        // start. The same result object is reused, so fields filled during the
                        // failed pass stay on it, but the identifier is read afresh.
                        if (!bFindEof)
                        {
                            // Extended retry from the same start run. The stuffing pass and field
                            // walk are repeated for the 29-bit layout, in which an 11-bit base
                            // identifier is followed by SRR, IDE, 18 more identifier bits, RTR, r1
                            // and r0 before the DLC.
                            _nMachineState = 0;
                            _nBitWidthOld = 0;
                            _iStart = _index;
                            RESULE_STRUCT.identify_val = 0;
                            //标志，检查插入0
                            _nMachineState = 0;
                            //数据宽度
                            _nBitWidthOld = 0;
                            //数据宽度限制
                            _nBitWidthOldMax = 1;
                            //多余比特校正
                            nBitError = 0;
                            //数据位
                            _datbits = 0;
                            //数据字节
                            _dat = 0;
                            //数据字节位宽
                            _datbitswidth = 0;
                            bBreak = false;
                            bFirst = true;
                            bFirst7E = false;
                            //寻找BitStuffing，查找宽度为5的出现的情况，当该情况下后面出现的是
                            //0的情况，则认定它是Bitstuffing
                            for (i = _iStart; i < _nCount; ++i)
                            {
                                // This pass must run again because the clean-up just above removed
                                // the marks from every run not owned by a frame.
                                if (!bFirst7E)
                                {
                                    if (5 == _Compr[i].BitWidth)
                                    {
                                        bFirst7E = true;
                                    }
                                }
                                else
                                {
                                    _Compr[i].BitFill = true;
                                    bFirst7E = false;
                                    if (5 == _Compr[i].BitWidth)
                                    {
                                        bFirst7E = true;
                                    }
                                }
                            }
                            _nMachineState = 0;
                            _nBitWidthOldMax = 1;
                            _datbitswidth = 0;
                            nBitError = 0;
                            // The extended walk begins at _iStart in state 0, with all counters
                            // back at their start values.
                            for (i = _iStart; i < _nCount; ++i)
                            {
                                if (_Compr[i].IsOwner)
                                {
                                    //找到重合的数据，过滤掉
                                    bBreak = true;
                                    break;
                                }
                                nBitError = 0;
                                //找到插入的0
                                if (bFirst && _Compr[i].BitFill)
                                {
                                    //这里表示，如果开始位就出现插入的0，则删除这个0
                                    //保存插入0起
                                    //继续往下寻找
                                    if (1 == _Compr[i].BitWidth)
                                    {
                                        /* 如果一个组中的数据全部为0，则直接跳过 */
                                        continue;
                                    }
                                    //如果该数据宽度大于1，那就只删除一个比特1
                                    else
                                    {
                                        // Stuff-bit handling works as in the standard attempt,
                                        // using the marks just rebuilt.
                                        nBitError = 1;
                                        _nBitWidthOld++;
                                    }
                                }
                                //否则的话，就不需要保存插入0起
                                bBreak = false;
                                do
                                {
                                    switch (_nMachineState)
                                    {
                                        case 0:
                                            if (_Compr[i].data != 0)//错,开头为0
                                            {
                                                bBreak = true;
                                                break;
                                            }
                                            RESULE_STRUCT.s_start = _Compr[i].dis_s;
                                            RESULE_STRUCT.s_val = 0;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.s_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.s_end = RESULE_STRUCT.s_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 11;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.identify_start = RESULE_STRUCT.s_end;
                                            break;
                                        //状态机状态开始
                                        case 1://接收一个字节
                                            RESULE_STRUCT.identify_val <<= 1;
                                            RESULE_STRUCT.identify_val |= _Compr[i].data;
                                            _datbits++;
                                            // The base identifier is read exactly as in the
                                            // standard layout: 11 bits, most significant first.
                                            if (_datbits == _nBitWidthOldMax) //循环11次
                                            {
                                                if (nBitError + 1 == _Compr[i].BitWidth)
                                                {
                                                    RESULE_STRUCT.identify_end = _Compr[i].dis_e;
                                                }
                                                else
                                                {
                                                    RESULE_STRUCT.identify_end = RESULE_STRUCT.identify_start + (_datbits + _nBitWidthOld) * Intervallength;
                                                }
                                                _nMachineState++;
                                                _nBitWidthOldMax = 1;
                                                _datbits = 0;
                                                _nBitWidthOld = 0;
                                                RESULE_STRUCT.ext_srr_start = RESULE_STRUCT.identify_end;
                                            }
                                            break;
                                        // SRR must be 1. A standard data frame has RTR 0 in this
                                        // position, so it cannot pass as extended.
                                        case 2:
                                            //如果不满足，就不能赋值，
                                            if (1 != _Compr[i].data)//错,RTR
                                            {
                                                bBreak = true;
                                                break;
                                            }
                                            RESULE_STRUCT.ext_srr_val = 1;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.ext_srr_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.ext_srr_end = RESULE_STRUCT.ext_srr_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 1;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.ext_ide_start = RESULE_STRUCT.ext_srr_end;
                                            break;
                                        // IDE must be 1, which marks the extended layout; 18
                                        // identifier-extension bits follow.
                                        case 3:
                                            //如果不满足，就不能赋值，
                                            if (1 != _Compr[i].data)//错,RTR
                                            {
                                                bBreak = true;
                                                break;
                                            }
                                            RESULE_STRUCT.ext_ide_val = 1;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.ext_ide_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.ext_ide_end = RESULE_STRUCT.ext_ide_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 18;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.ext_id_entify_start = RESULE_STRUCT.ext_ide_end;
                                            break;
                                        case 4:
                                            // The 18 extension bits collect in ext_id_entify_val,
                                            // apart from the base bits in identify_val. By CAN's
                                            // layout the full identifier is identify_val shifted
                                            // left 18 and OR-ed with ext_id_entify_val, a step
                                            // this class does not perform.
                                            RESULE_STRUCT.ext_id_entify_val <<= 1;
                                            RESULE_STRUCT.ext_id_entify_val |= _Compr[i].data;
                                            _datbits++;
                                            if (_datbits == _nBitWidthOldMax) //循环18次
                                            {
                                                if (nBitError + 1 == _Compr[i].BitWidth)
                                                {
                                                    RESULE_STRUCT.ext_id_entify_end = _Compr[i].dis_e;
                                                }
                                                else
                                                {
                                                    RESULE_STRUCT.ext_id_entify_end = RESULE_STRUCT.ext_id_entify_start + (_datbits + _nBitWidthOld) * Intervallength;
                                                }
                                                _nMachineState++;
                                                _nBitWidthOldMax = 1;
                                                _datbits = 0;
                                                _nBitWidthOld = 0;
                                                RESULE_STRUCT.ext_rtr_start = RESULE_STRUCT.ext_id_entify_end;
                                            }
                                            break;
                                        // RTR must be 0 in the extended layout too, since this
                                        // parser takes data frames only.
                                        case 5:
                                            if (_Compr[i].data != 0)//错,RTR
                                            {
                                                bBreak = true;
                                                break;
                                            }
                                            RESULE_STRUCT.ext_rtr_val = 0;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.ext_rtr_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.ext_rtr_end = RESULE_STRUCT.ext_rtr_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 1;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.ext_r1_start = RESULE_STRUCT.ext_rtr_end;
                                            break;
                                        // Reserved bits r1 and r0 must both be 0, and the 4 DLC
                                        // bits follow r0.
                                        case 6:
                                            if (_Compr[i].data != 0)//错,RTR
                                            {
                                                bBreak = true;
                                                break;
                                            }
                                            RESULE_STRUCT.ext_r1_val = 0;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.ext_r1_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.ext_r1_end = RESULE_STRUCT.ext_r1_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 1;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.ext_r0_statrt = RESULE_STRUCT.ext_r1_end;
                                            break;
                                        case 7:
                                            if (_Compr[i].data != 0)//错,RTR
                                            {
                                                bBreak = true;
                                                break;
                                            }
                                            RESULE_STRUCT.ext_r0_val = 0;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.ext_r0_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.ext_r0_end = RESULE_STRUCT.ext_r0_statrt + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 4;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.ext_dlc_start = RESULE_STRUCT.ext_r0_end;
                                            break;
                                        case 8:
                                            RESULE_STRUCT.ext_dlc_val <<= 1;
                                            RESULE_STRUCT.ext_dlc_val |= _Compr[i].data;
                                            _datbits++;
                                            if (_datbits == _nBitWidthOldMax)//循环4次
                                            {
                                                if (nBitError + 1 == _Compr[i].BitWidth)
                                                {
                                                    RESULE_STRUCT.ext_dlc_end = _Compr[i].dis_e;
                                                }
                                                else
                                                {
                                                    RESULE_STRUCT.ext_dlc_end = RESULE_STRUCT.ext_dlc_start + (_datbits + _nBitWidthOld) * Intervallength;
                                                }
                                                _nMachineState++;
                                                // Same cap as the standard layout: min(DLC, 8) × 8
                                                // data bits, so any DLC from 8 to 15 reads 64 bits.
                                                _nBitWidthOldMax = Math.Min(RESULE_STRUCT.ext_dlc_val, 8) * 8;
                                                _dat = 0;
                                                _datbitswidth = 0;
                                                _datbits = 0;
                                                _nBitWidthOld = 0;
                                                RESULE_STRUCT.data_start = RESULE_STRUCT.ext_dlc_end;
                                            }
                                            break;
                                        // DLC 0 ends the extended attempt as well, on the first
                                        // data bit.
                                        case 9:
                                            //数据长度为0则出错
                                            if (RESULE_STRUCT.ext_dlc_val <= 0)
                                            {
                                                bBreak = true;
                                                break;
                                            }
                                            _dat = _dat << 1 | _Compr[i].data;
                                            _datbitswidth++;
                                            if (8 == _datbitswidth)//每8位保存一个字节
                                            {
                                                RESULE_STRUCT.data_val.Add(_dat);
                                                _dat = _datbitswidth = 0;
                                            }
                                            _datbits++;
                                            if (_datbits == _nBitWidthOldMax)
                                            {
                                                if (nBitError + 1 == _Compr[i].BitWidth)
                                                {
                                                    RESULE_STRUCT.data_end = _Compr[i].dis_e;
                                                }
                                                else
                                                {
                                                    RESULE_STRUCT.data_end = RESULE_STRUCT.data_start + (_datbits + _nBitWidthOld) * Intervallength;
                                                }
                                                _nMachineState++;
                                                _nBitWidthOldMax = 15;
                                                _datbits = 0;
                                                _nBitWidthOld = 0;
                                                RESULE_STRUCT.crcSequence_start = RESULE_STRUCT.data_end;
                                            }
                                            break;
                                        case 10:
                                            RESULE_STRUCT.crcSequence_val <<= 1;
                                            RESULE_STRUCT.crcSequence_val |= _Compr[i].data;
                                            _datbits++;
                                            if (_datbits == _nBitWidthOldMax)//循环15次
                                            {
                                                if (nBitError + 1 == _Compr[i].BitWidth)
                                                {
                                                    RESULE_STRUCT.crcSequence_end = _Compr[i].dis_e;
                                                }
                                                else
                                                {
                                                    RESULE_STRUCT.crcSequence_end = RESULE_STRUCT.crcSequence_start + (_datbits + _nBitWidthOld) * Intervallength;
                                                }
                                                _nMachineState++;
                                                _nBitWidthOldMax = 1;
                                                _datbits = 0;
                                                _nBitWidthOld = 0;
                                                RESULE_STRUCT.crcBorder_start = RESULE_STRUCT.crcSequence_end;
                                            }
                                            break;
                                        // The CRC delimiter must be 1, as in the standard layout.
                                        case 11:
                                            if (1 != _Compr[i].data)//错,RTR
                                            {
                                                bBreak = true;
                                                break;
                                            }
                                            RESULE_STRUCT.crcBorder_val = 1;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.crcBorder_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.crcBorder_end = RESULE_STRUCT.crcBorder_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            // Stuff bits stop being dropped from here on, as in
                                            // the standard layout.
                                            bFirst = false;
                                            _nMachineState++;
                                            _nBitWidthOldMax = 1;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.ackSlot_start = RESULE_STRUCT.crcBorder_end;
                                            break;
                                        case 12:
                                            RESULE_STRUCT.ackSlot_val = _Compr[i].data;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.ackSlot_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.ackSlot_end = RESULE_STRUCT.ackSlot_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 1;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.ackBorder_start = RESULE_STRUCT.ackSlot_end;
                                            break;
                                        case 13:
                                            //如果不满足，就不能赋值，
                                            if (1 != _Compr[i].data)//错,RTR
                                            {
                                                bBreak = true; ;
                                                break;
                                            }
                                            RESULE_STRUCT.ackBorder_val = 1;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.ackBorder_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.ackBorder_end = RESULE_STRUCT.ackBorder_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            RESULE_STRUCT.eof_start = RESULE_STRUCT.ackBorder_end;
                                            // Same end-of-frame rule as the standard layout: at
                                            // least 7 bits from the ACK delimiter on in the
                                            // current run.
                                            if (_Compr[i].BitWidth - nBitError >= 7)
                                            {
                                                bFindEof = true;
                                                if (!b7Frame)
                                                {
                                                    b7Frame = true;
                                                }
                                                bBreak = true;
                                            }
                                            break;
                                    }

                                    if (bBreak)
                                    {
                                        break;
                                    }
                                    nBitError++;
                                } while (nBitError < _Compr[i].BitWidth);

                                if (bBreak)
                                {
                                    break;
                                }
                            } //寻找BitStuffing
                              /*
                               * 情况1：找到一组数据
                               * 过滤：将这个数据包中的组数据设置为IsOwner = true;
                               */
                              //保存
                            if (bFindEof)
                            {
                                RESULE_STRUCT.eof_end = _Compr[i].dis_e;
                                // 2 marks the extended layout. The screen mapping uses this value
                                // to convert the ext_* fields instead of the std_* ones.
                                RESULE_STRUCT.standard_Or_extension = 2;
                                // * 保存完毕后，将找到的组IsOwner设置为True
                                _canResult.CAN_Result_1.Add(RESULE_STRUCT);
                                //过滤掉后面出现重合的数据
                                int _nCount_temp = i;
                                for (i = _iStart; i < _nCount_temp; ++i)
                                {
                                    _Compr[i].IsOwner = true;
                                }
                            }
                            //找到插入的1，并且没有找到对的情况下进行剔除操作
                            for (i = _iStart; i < _nCount; ++i)
                            {
                                if (!_Compr[i].IsOwner && _Compr[i].BitFill)
                                {
                                    _Compr[i].BitFill = false;
                                }
                            }

                        }
                    }
                }
            }

            // True once any data frame was completed in this segment, standard or extended.
            return b7Frame;
        }

        /// <summary>
        /// Runs the same scan as Idecod_CANBUS_Solve_1, but for CAN remote frames, whose RTR bit is
        /// 1. After the DLC the machine jumps straight to the CRC, since remote frames carry no
        /// data field, and the DLC is only recorded. Records go to CAN_Result_2 and claim their
        /// runs through IsOwner. When both parsers run on a segment, the one called first gets any
        /// runs both could use.
        /// </summary>
        private bool Idecod_CANBUS_Solve_2(CANParam _CANParam,
            IdecodChannelsSubsectionPart _channelsSubsectionPart,
            CAN_RESULT _canResult)
        {
            //true为过滤掉后续的7帧
            //false为正常
            bool b7Frame = false;
            // Samples per bit, truncated as in the data-frame parser.
            int Intervallength = (int)Idecod_CANBUSBaskets.nBasenumber;
            List<IdecodChannelsSubsectionCompr> _Compr = _channelsSubsectionPart.IdecodChannelsSubsectionPart_Comprs;
            int _nCount = _Compr.Count;
            for (int _index = 0; _index < _nCount; ++_index)
            {
                //检查该GROUP是否为0，以及该GROUP是否分配了
                //如果分配了则选择下一个GROUP
                if (!_Compr[_index].IsOwner
                    && _Compr[_index].data == 0) //开头肯定为0
                {
                    // Same IdPenaltyZone rule: only a 0 run exactly 5 bits wide may start a frame.
                    if (1 == _CANParam.IdPenaltyZone && 5 != _Compr[_index].BitWidth)
                    {
                        continue;
                    }
                    if (_index + 1 >= _nCount)
                    {
                        break;
                    }
                    //检查下一个GROUP是否有值，也分配了
                    if (!_Compr[_index + 1].IsOwner
                        && (_Compr[_index + 1].data != 0)) //开头肯定为1
                    {
                        bool bFindEof = false;
                        CAN_RESULT_2 RESULE_STRUCT = new CAN_RESULT_2();
                        //状态机状态
                        int _nMachineState = 0;
                        //数据宽度
                        int _nBitWidthOld = 0;
                        //数据宽度限制
                        int _nBitWidthOldMax = 1;
                        int _iStart = _index;
                        int i = 0;
                        //多余比特校正
                        int nBitError = 0;
                        //数据位
                        int _datbits = 0;
                        bool bBreak = false;
                        bool bFirst = true;
                        bool bFirst7E = false;
                        //寻找BitStuffing
                        for (i = _iStart; i < _nCount; ++i)
                        {
                            // Stuff marks follow the same rule as in the data-frame parser: the
                            // run after a 5-bit run is flagged, and a chain of 5-bit runs flags
                            // each next run.
                            if (!bFirst7E)
                            {
                                if (5 == _Compr[i].BitWidth)
                                {
                                    bFirst7E = true;
                                }
                            }
                            else
                            {
                                _Compr[i].BitFill = true;
                                bFirst7E = false;
                                if (5 == _Compr[i].BitWidth)
                                {
                                    bFirst7E = true;
                                }
                            }
                        }
                        _nMachineState = 0;
                        _nBitWidthOldMax = 1;
                        nBitError = 0;
                        for (i = _iStart; i < _nCount; ++i)
                        {
                            // Runs owned by frames from either parser end the attempt, so a
                            // remote-frame record never takes runs already claimed by a data-frame
                            // record.
                            if (_Compr[i].IsOwner)
                            {
                                //找到重合的数据，过滤掉
                                bBreak = true;
                                break;
                            }
                            nBitError = 0;
                            //找到插入的0
                            if (bFirst && _Compr[i].BitFill)
                            {
                                //这里表示，如果开始位就出现插入的0，则删除这个0
                                //保存插入0起
                                //继续往下寻找
                                if (1 == _Compr[i].BitWidth)
                                {
                                    /* 如果一个组中的数据全部为0，则直接跳过 */
                                    continue;
                                }
                                //如果该数据宽度大于1，那就只删除一个比特1
                                else
                                {
                                    // A leading stuff bit is dropped and counted, exactly as in
                                    // the data-frame parser.
                                    nBitError = 1;
                                    _nBitWidthOld++;
                                }
                            }
                            //否则的话，就不需要保存插入0起
                            bBreak = false;
                            do
                            {
                                switch (_nMachineState)
                                {
                                    case 0:
                                        if (_Compr[i].data != 0)//错,开头为0
                                        {
                                            bBreak = true;
                                            break;
                                        }
                                        RESULE_STRUCT.s_start = _Compr[i].dis_s;
                                        RESULE_STRUCT.s_val = 0;
                                        _datbits++;
                                        if (1 == _Compr[i].BitWidth)
                                        {
                                            RESULE_STRUCT.s_end = _Compr[i].dis_e;
                                        }
                                        else
                                        {
                                            RESULE_STRUCT.s_end = RESULE_STRUCT.s_start + (_datbits + _nBitWidthOld) * Intervallength;
                                        }
                                        _nMachineState++;
                                        _nBitWidthOldMax = 11;
                                        _datbits = 0;
                                        _nBitWidthOld = 0;
                                        RESULE_STRUCT.identify_start = RESULE_STRUCT.s_end;
                                        break;
                                    //状态机状态开始
                                    case 1://接收一个字节
                                        RESULE_STRUCT.identify_val <<= 1;
                                        RESULE_STRUCT.identify_val |= _Compr[i].data;
                                        _datbits++;
                                        // After 11 identifier bits the machine moves to the RTR
                                        // bit.
                                        if (_datbits == _nBitWidthOldMax)//循环11次
                                        {
                                            if (nBitError + 1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.identify_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.identify_end = RESULE_STRUCT.identify_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 1;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.std_rtr_start = RESULE_STRUCT.identify_end;
                                        }
                                        break;
                                    // RTR must be 1, the bit that tells a remote frame from a data
                                    // frame with the same identifier. A data frame ends the
                                    // standard attempt here.
                                    case 2:
                                        //如果不满足，就不能赋值，
                                        if (1 != _Compr[i].data)//错,RTR
                                        {
                                            bBreak = true;
                                            break;
                                        }
                                        RESULE_STRUCT.std_rtr_val = 1;
                                        _datbits++;
                                        if (1 == _Compr[i].BitWidth)
                                        {
                                            RESULE_STRUCT.std_rtr_end = _Compr[i].dis_e;
                                        }
                                        else
                                        {
                                            RESULE_STRUCT.std_rtr_end = RESULE_STRUCT.std_rtr_start + (_datbits + _nBitWidthOld) * Intervallength;
                                        }
                                        _nMachineState++;
                                        _nBitWidthOldMax = 1;
                                        _datbits = 0;
                                        _nBitWidthOld = 0;
                                        RESULE_STRUCT.std_ide_start = RESULE_STRUCT.std_rtr_end;
                                        break;
                                    // IDE must be 0 for the standard layout.
                                    case 3:
                                        if (_Compr[i].data != 0)//错,RTR
                                        {
                                            bBreak = true;
                                            break;
                                        }
                                        RESULE_STRUCT.std_ide_val = 0;
                                        _datbits++;
                                        if (1 == _Compr[i].BitWidth)
                                        {
                                            RESULE_STRUCT.std_ide_end = _Compr[i].dis_e;
                                        }
                                        else
                                        {
                                            RESULE_STRUCT.std_ide_end = RESULE_STRUCT.std_ide_start + (_datbits + _nBitWidthOld) * Intervallength;
                                        }
                                        _nMachineState++;
                                        _nBitWidthOldMax = 1;
                                        _datbits = 0;
                                        _nBitWidthOld = 0;
                                        RESULE_STRUCT.std_r0_statrt = RESULE_STRUCT.std_ide_end;
                                        break;
                                    case 4:
                                        if (_Compr[i].data != 0)//错,RTR
                                        {
                                            bBreak = true;
                                            break;
                                        }
                                        RESULE_STRUCT.std_r0_val = 0;
                                        _datbits++;
                                        if (1 == _Compr[i].BitWidth)
                                        {
                                            RESULE_STRUCT.std_r0_end = _Compr[i].dis_e;
                                        }
                                        else
                                        {
                                            RESULE_STRUCT.std_r0_end = RESULE_STRUCT.std_r0_statrt + (_datbits + _nBitWidthOld) * Intervallength;
                                        }
                                        _nMachineState++;
                                        _nBitWidthOldMax = 4;
                                        _datbits = 0;
                                        _nBitWidthOld = 0;
                                        RESULE_STRUCT.std_dlc_start = RESULE_STRUCT.std_r0_end;
                                        break;
                                    case 5:
                                        RESULE_STRUCT.std_dlc_val <<= 1;
                                        RESULE_STRUCT.std_dlc_val |= _Compr[i].data;
                                        _datbits++;
                                        if (_datbits == _nBitWidthOldMax)//循环4次
                                        {
                                            if (nBitError + 1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.std_dlc_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.std_dlc_end = RESULE_STRUCT.std_dlc_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            // From the DLC the machine jumps straight to state 7,
                                            // the CRC. This parser has no state 6, so no data bits
                                            // are read whatever the DLC says. Example: a remote
                                            // frame with DLC 4 goes from its last DLC bit directly
                                            // to 15 CRC bits.
                                            _nMachineState = 7;
                                            _nBitWidthOldMax = 15;//定制长度
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.crcSequence_start = RESULE_STRUCT.std_dlc_end;
                                        }
                                        break;
                                    case 7:
                                        RESULE_STRUCT.crcSequence_val <<= 1;
                                        RESULE_STRUCT.crcSequence_val |= _Compr[i].data;
                                        _datbits++;
                                        if (_datbits == _nBitWidthOldMax)//循环15次
                                        {
                                            if (nBitError + 1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.crcSequence_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.crcSequence_end = RESULE_STRUCT.crcSequence_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 1;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.crcBorder_start = RESULE_STRUCT.crcSequence_end;
                                        }
                                        break;
                                    // The CRC delimiter must be 1.
                                    case 8:
                                        //如果不满足，就不能赋值，
                                        if (1 != _Compr[i].data)//错,RTR
                                        {
                                            bBreak = true;
                                            break;
                                        }
                                        RESULE_STRUCT.crcBorder_val = 1;
                                        _datbits++;
                                        if (1 == _Compr[i].BitWidth)
                                        {
                                            RESULE_STRUCT.crcBorder_end = _Compr[i].dis_e;
                                        }
                                        else
                                        {
                                            RESULE_STRUCT.crcBorder_end = RESULE_STRUCT.crcBorder_start + (_datbits + _nBitWidthOld) * Intervallength;
                                        }
                                        // Stuff bits stop being dropped after the CRC delimiter.
                                        bFirst = false;
                                        _nMachineState++;
                                        _nBitWidthOldMax = 1;
                                        _datbits = 0;
                                        _nBitWidthOld = 0;
                                        RESULE_STRUCT.ackSlot_start = RESULE_STRUCT.crcBorder_end;
                                        break;
                                    case 9:
                                        RESULE_STRUCT.ackSlot_val = _Compr[i].data;
                                        _datbits++;
                                        if (1 == _Compr[i].BitWidth)
                                        {
                                            RESULE_STRUCT.ackSlot_end = _Compr[i].dis_e;
                                        }
                                        else
                                        {
                                            RESULE_STRUCT.ackSlot_end = RESULE_STRUCT.ackSlot_start + (_datbits + _nBitWidthOld) * Intervallength;
                                        }
                                        _nMachineState++;
                                        _nBitWidthOldMax = 1;
                                        _datbits = 0;
                                        _nBitWidthOld = 0;
                                        RESULE_STRUCT.ackBorder_start = RESULE_STRUCT.ackSlot_end;
                                        break;
                                    case 10:
                                        //如果不满足，就不能赋值，
                                        if (1 != _Compr[i].data)//错,RTR
                                        {
                                            bBreak = true;
                                            break;
                                        }
                                        RESULE_STRUCT.ackBorder_val = 1;
                                        _datbits++;
                                        if (1 == _Compr[i].BitWidth)
                                        {
                                            RESULE_STRUCT.ackBorder_end = _Compr[i].dis_e;
                                        }
                                        else
                                        {
                                            RESULE_STRUCT.ackBorder_end = RESULE_STRUCT.ackBorder_start + (_datbits + _nBitWidthOld) * Intervallength;
                                        }
                                        RESULE_STRUCT.eof_start = RESULE_STRUCT.ackBorder_end;
                                        // End-of-frame rule as in the data-frame parser: at least
                                        // 7 bits of the current run from the ACK delimiter on.
                                        if (_Compr[i].BitWidth - nBitError >= 7)
                                        {
                                            bFindEof = true;
                                            if (!b7Frame)
                                            {
                                                b7Frame = true;
                                            }
                                            bBreak = true;
                                        }
                                        break;
                                }

                                if (bBreak)
                                {
                                    break;
                                }
                                nBitError++;
                            } while (nBitError < _Compr[i].BitWidth);

                            if (bBreak)
                            {
                                break;
                            }
                        } //寻找BitStuffing
                          /*
                           * 情况1：找到一组数据
                           * 过滤：将这个数据包中的组数据设置为IsOwner = true;
                           */
                          //保存
                        if (bFindEof)
                        {
                            RESULE_STRUCT.eof_end = _Compr[i].dis_e;
                            // 1 marks the standard layout; the record goes to CAN_Result_2, the
                            // list for remote frames.
                            RESULE_STRUCT.standard_Or_extension = 1;
                            _canResult.CAN_Result_2.Add(RESULE_STRUCT);
                            //过滤掉后面出现重合的数据
                            int _nCount_temp = i;
                            for (i = _iStart; i < _nCount_temp; ++i)
                            {
                                _Compr[i].IsOwner = true;
                            }
                        }
                        //找到插入的1，并且没有找到对的情况下进行剔除操作
                        for (i = _iStart; i < _nCount; ++i)
                        {
                            // Stuff marks are cleared on every run not owned by a frame, so the
                            // extended retry or the next candidate starts from clean marks.
                            if (!_Compr[i].IsOwner && _Compr[i].BitFill)
                            {
                                _Compr[i].BitFill = false;
                            }
                        }
                        // Extended remote-frame retry from the same start run. identify_val is
                        // cleared so the base identifier is read afresh.
                        if (!bFindEof)
                        {
                            _nMachineState = 0;
                            _nBitWidthOld = 0;
                            _iStart = _index;
                            RESULE_STRUCT.identify_val = 0;
                            _nMachineState = 0;
                            //数据宽度
                            _nBitWidthOld = 0;
                            //数据宽度限制
                            _nBitWidthOldMax = 1;
                            //多余比特校正
                            nBitError = 0;
                            //数据位
                            _datbits = 0;
                            bBreak = false;
                            bFirst = true;
                            bFirst7E = false;
                            //寻找BitStuffing，查找宽度为5的出现的情况，当该情况下后面出现的是
                            //0的情况，则认定它是Bitstuffing
                            for (i = _iStart; i < _nCount; ++i)
                            {
                                // Stuff marks are rebuilt for the extended retry, because the
                                // clean-up above removed them.
                                if (!bFirst7E)
                                {
                                    if (5 == _Compr[i].BitWidth)
                                    {
                                        bFirst7E = true;
                                    }
                                }
                                else
                                {
                                    _Compr[i].BitFill = true;
                                    bFirst7E = false;
                                    if (5 == _Compr[i].BitWidth)
                                    {
                                        bFirst7E = true;
                                    }
                                }
                            }
                            _nMachineState = 0;
                            _nBitWidthOldMax = 1;
                            nBitError = 0;
                            for (i = _iStart; i < _nCount; ++i)
                            {
                                // Owned runs end the extended attempt just as they end the
                                // standard one.
                                if (_Compr[i].IsOwner)
                                {
                                    //找到重合的数据，过滤掉
                                    bBreak = true;
                                    break;
                                }
                                nBitError = 0;
                                //找到插入的0
                                if (bFirst && _Compr[i].BitFill)
                                {
                                    //这里表示，如果开始位就出现插入的0，则删除这个0
                                    //保存插入0起
                                    //继续往下寻找
                                    if (1 == _Compr[i].BitWidth)
                                    {
                                        /* 如果一个组中的数据全部为0，则直接跳过 */
                                        continue;
                                    }
                                    //如果该数据宽度大于1，那就只删除一个比特1
                                    else
                                    {
                                        nBitError = 1;
                                        _nBitWidthOld++;
                                    }
                                }
                                //否则的话，就不需要保存插入0起
                                bBreak = false;
                                do
                                {
                                    switch (_nMachineState)
                                    {
                                        case 0:
                                            if (_Compr[i].data != 0)//错,开头为0
                                            {
                                                bBreak = true;
                                                break;
                                            }
                                            RESULE_STRUCT.s_start = _Compr[i].dis_s;
                                            RESULE_STRUCT.s_val = 0;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.s_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.s_end = RESULE_STRUCT.s_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 11;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.identify_start = RESULE_STRUCT.s_end;
                                            break;
                                        //状态机状态开始
                                        case 1://接收一个字节
                                            RESULE_STRUCT.identify_val <<= 1;
                                            RESULE_STRUCT.identify_val |= _Compr[i].data;
                                            _datbits++;
                                            if (_datbits == _nBitWidthOldMax) //循环11次
                                            {
                                                if (nBitError + 1 == _Compr[i].BitWidth)
                                                {
                                                    RESULE_STRUCT.identify_end = _Compr[i].dis_e;
                                                }
                                                else
                                                {
                                                    RESULE_STRUCT.identify_end = RESULE_STRUCT.identify_start + (_datbits + _nBitWidthOld) * Intervallength;
                                                }
                                                _nMachineState++;
                                                _nBitWidthOldMax = 1;
                                                _datbits = 0;
                                                _nBitWidthOld = 0;
                                                RESULE_STRUCT.ext_srr_start = RESULE_STRUCT.identify_end;
                                            }
                                            break;
                                        // SRR must be 1.
                                        case 2:
                                            //如果不满足，就不能赋值，
                                            if (1 != _Compr[i].data)//错,RTR
                                            {
                                                bBreak = true;
                                                break;
                                            }
                                            RESULE_STRUCT.ext_srr_val = 1;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.ext_srr_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.ext_srr_end = RESULE_STRUCT.ext_srr_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 1;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.ext_ide_start = RESULE_STRUCT.ext_srr_end;
                                            break;
                                        // IDE must be 1, the extended layout; 18 extension bits
                                        // follow.
                                        case 3:
                                            //如果不满足，就不能赋值，
                                            if (1 != _Compr[i].data)//错,RTR
                                            {
                                                bBreak = true;
                                                break;
                                            }
                                            RESULE_STRUCT.ext_ide_val = 1;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.ext_ide_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.ext_ide_end = RESULE_STRUCT.ext_ide_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 18;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.ext_id_entify_start = RESULE_STRUCT.ext_ide_end;
                                            break;
                                        case 4:
                                            // Extension bits shift in most significant first and
                                            // are kept apart from the 11 base bits in
                                            // identify_val.
                                            RESULE_STRUCT.ext_id_entify_val <<= 1;
                                            RESULE_STRUCT.ext_id_entify_val |= _Compr[i].data;
                                            _datbits++;
                                            if (_datbits == _nBitWidthOldMax) //循环18次
                                            {
                                                if (nBitError + 1 == _Compr[i].BitWidth)
                                                {
                                                    RESULE_STRUCT.ext_id_entify_end = _Compr[i].dis_e;
                                                }
                                                else
                                                {
                                                    RESULE_STRUCT.ext_id_entify_end = RESULE_STRUCT.ext_id_entify_start + (_datbits + _nBitWidthOld) * Intervallength;
                                                }
                                                _nMachineState++;
                                                _nBitWidthOldMax = 1;
                                                _datbits = 0;
                                                _nBitWidthOld = 0;
                                                RESULE_STRUCT.ext_rtr_start = RESULE_STRUCT.ext_id_entify_end;
                                            }
                                            break;
                                        // RTR must be 1 for an extended remote frame.
                                        case 5:
                                            //如果不满足，就不能赋值，
                                            if (1 != _Compr[i].data)//错,RTR
                                            {
                                                bBreak = true;
                                                break;
                                            }
                                            RESULE_STRUCT.ext_rtr_val = 1;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.ext_rtr_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.ext_rtr_end = RESULE_STRUCT.ext_rtr_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 1;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.ext_r1_start = RESULE_STRUCT.ext_rtr_end;
                                            break;
                                        // r1 and r0 must both be 0, and the 4 DLC bits follow r0.
                                        case 6:
                                            if (_Compr[i].data != 0)//错,RTR
                                            {
                                                bBreak = true;
                                                break;
                                            }
                                            RESULE_STRUCT.ext_r1_val = 0;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.ext_r1_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.ext_r1_end = RESULE_STRUCT.ext_r1_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 1;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.ext_r0_statrt = RESULE_STRUCT.ext_r1_end;
                                            break;
                                        case 7:
                                            if (_Compr[i].data != 0)//错,RTR
                                            {
                                                bBreak = true;
                                                break;
                                            }
                                            RESULE_STRUCT.ext_r0_val = 0;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.ext_r0_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.ext_r0_end = RESULE_STRUCT.ext_r0_statrt + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 4;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.ext_dlc_start = RESULE_STRUCT.ext_r0_end;
                                            break;
                                        case 8:
                                            RESULE_STRUCT.ext_dlc_val <<= 1;
                                            RESULE_STRUCT.ext_dlc_val |= _Compr[i].data;
                                            _datbits++;
                                            if (_datbits == _nBitWidthOldMax) //循环4次
                                            {
                                                if (nBitError + 1 == _Compr[i].BitWidth)
                                                {
                                                    RESULE_STRUCT.ext_dlc_end = _Compr[i].dis_e;
                                                }
                                                else
                                                {
                                                    RESULE_STRUCT.ext_dlc_end = RESULE_STRUCT.ext_dlc_start + (_datbits + _nBitWidthOld) * Intervallength;
                                                }
                                                // Goes straight from DLC to state 10, the CRC. There
                                                // is no state 9 here, so no data is read.
                                                _nMachineState = 10;
                                                _nBitWidthOldMax = 15;//定制长度
                                                _datbits = 0;
                                                _nBitWidthOld = 0;
                                                RESULE_STRUCT.crcSequence_start = RESULE_STRUCT.ext_dlc_end;
                                            }
                                            break;
                                        case 10:
                                            RESULE_STRUCT.crcSequence_val <<= 1;
                                            RESULE_STRUCT.crcSequence_val |= _Compr[i].data;
                                            _datbits++;
                                            if (_datbits == _nBitWidthOldMax) //循环15次
                                            {
                                                if (nBitError + 1 == _Compr[i].BitWidth)
                                                {
                                                    RESULE_STRUCT.crcSequence_end = _Compr[i].dis_e;
                                                }
                                                else
                                                {
                                                    RESULE_STRUCT.crcSequence_end = RESULE_STRUCT.crcSequence_start + (_datbits + _nBitWidthOld) * Intervallength;
                                                }
                                                _nMachineState++;
                                                _nBitWidthOldMax = 1;
                                                _datbits = 0;
                                                _nBitWidthOld = 0;
                                                RESULE_STRUCT.crcBorder_start = RESULE_STRUCT.crcSequence_end;
                                            }
                                            break;
                                        case 11:
                                            //如果不满足，就不能赋值，
                                            if (1 != _Compr[i].data)//错,RTR
                                            {
                                                bBreak = true;
                                                break;
                                            }
                                            RESULE_STRUCT.crcBorder_val = 1;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.crcBorder_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.crcBorder_end = RESULE_STRUCT.crcBorder_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            // Stuff bits stop being dropped after the CRC
                                            // delimiter.
                                            bFirst = false;
                                            _nMachineState++;
                                            _nBitWidthOldMax = 1;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.ackSlot_start = RESULE_STRUCT.crcBorder_end;
                                            break;
                                        case 12:
                                            RESULE_STRUCT.ackSlot_val = _Compr[i].data;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.ackSlot_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.ackSlot_end = RESULE_STRUCT.ackSlot_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            _nMachineState++;
                                            _nBitWidthOldMax = 1;
                                            _datbits = 0;
                                            _nBitWidthOld = 0;
                                            RESULE_STRUCT.ackBorder_start = RESULE_STRUCT.ackSlot_end;
                                            break;
                                        case 13:
                                            //如果不满足，就不能赋值，
                                            if (1 != _Compr[i].data)//错,RTR
                                            {
                                                bBreak = true;
                                                break;
                                            }
                                            RESULE_STRUCT.ackBorder_val = 1;
                                            _datbits++;
                                            if (1 == _Compr[i].BitWidth)
                                            {
                                                RESULE_STRUCT.ackBorder_end = _Compr[i].dis_e;
                                            }
                                            else
                                            {
                                                RESULE_STRUCT.ackBorder_end = RESULE_STRUCT.ackBorder_start + (_datbits + _nBitWidthOld) * Intervallength;
                                            }
                                            RESULE_STRUCT.eof_start = RESULE_STRUCT.ackBorder_end;

                                            // Same end-of-frame rule: at least 7 bits of the
                                            // current run from the ACK delimiter on.
                                            if (_Compr[i].BitWidth - nBitError >= 7)
                                            {
                                                bFindEof = true;
                                                if (!b7Frame)
                                                {
                                                    b7Frame = true;
                                                }
                                                bBreak = true;
                                            }
                                            break;
                                    }

                                    if (bBreak)
                                    {
                                        break;
                                    }
                                    nBitError++;
                                } while (nBitError < _Compr[i].BitWidth);

                                if (bBreak)
                                {
                                    break;
                                }
                            } //寻找BitStuffing
                              /*
                               * 情况1：找到一组数据
                               * 过滤：将这个数据包中的组数据设置为IsOwner = true;
                               */
                              //保存
                            if (bFindEof)
                            {
                                RESULE_STRUCT.eof_end = _Compr[i].dis_e;
                                // 2 marks the extended layout for the screen mapping.
                                RESULE_STRUCT.standard_Or_extension = 2;
                                // * 保存完毕后，将找到的组IsOwner设置为True
                                _canResult.CAN_Result_2.Add(RESULE_STRUCT);
                                //过滤掉后面出现重合的数据
                                int _nCount_temp = i;
                                for (i = _iStart; i < _nCount_temp; ++i)
                                {
                                    _Compr[i].IsOwner = true;
                                }
                            }
                            //找到插入的1，并且没有找到对的情况下进行剔除操作
                            for (i = _iStart; i < _nCount; ++i)
                            {
                                if (!_Compr[i].IsOwner && _Compr[i].BitFill)
                                {
                                    _Compr[i].BitFill = false;
                                }
                            }

                        }
                    }
                }
            }

            // True once any remote frame was completed in this segment.
            return b7Frame;
        }

        /// <summary>
        /// Runs the frame parsers on one segment and stores their findings as one CAN_RESULT in the
        /// shared bus result list. SdLine selects the mode field, the mode decides whether levels
        /// are flipped first, and the DataType bits decide which parsers run. Data frames are
        /// always parsed before remote frames, so they claim shared runs first.
        /// </summary>
        private void Idecod_CANBUS_Solve(CANParam _CANParam, IdecodChannelsSubsectionPart _channelsSubsection)
        {
            CAN_RESULT result = new CAN_RESULT();
            result.IdecodChannelsNoodle_Name = _channelsSubsection.IdecodChannel_Name;
            result.IdecodChannelsNoodle_Type = _channelsSubsection.IdecodChannelsNoodle_Type;
            // Example: a channel minimum of 10 gives bthreshold 7, and minima of 3 or less give 0
            // instead of a negative value.
            result.bthreshold = (byte)Math.Max(_channelsSubsection.IdecodChannel_nMin - 3, 0);
            // bChangeLine keeps the segment from being flipped twice when both parsers run in mode
            // 2.
            bool bChangeLine = false;
            // SdLine picks the mode value: 1 uses LinkMode_s, 2 uses LinkMode_d. Mode 1 decodes
            // nothing, 2 is CANH (levels inverted first), 3 is CANL. DataType bit 0 asks for data
            // frames, bit 1 for remote frames.
            if (1 == _CANParam.SdLine)//单通道
            {
                //对链路1执行解码操作
                if (1 != _CANParam.LinkMode_s)//如果不是空闲态
                {
                    // Mode 2 flips the levels before parsing; mode 3 parses the stored levels as
                    // they are. Both parsers start frames only on 0 runs, so the stored polarity
                    // decides which of the two modes can find frames.
                    if (2 == _CANParam.LinkMode_s)//如果是普通帧
                    {
                        //那么先解码标准数据帧再解码扩展帧
                        //标准数据帧解码
                        if (1 == (_CANParam.DataType & 1))
                        {
                            if (!bChangeLine)
                            {
                                Idecod_CANBUS_Overturn(_channelsSubsection);
                                bChangeLine = true;
                            }
                            Idecod_CANBUS_Solve_1(_CANParam, _channelsSubsection, result);
                        }
                        //扩展数据帧解码
                        if (2 == (_CANParam.DataType & 2))
                        {
                            if (!bChangeLine)
                            {
                                Idecod_CANBUS_Overturn(_channelsSubsection);
                                bChangeLine = true;
                            }
                            Idecod_CANBUS_Solve_2(_CANParam, _channelsSubsection, result);
                        }
                    }
                    else if (3 == _CANParam.LinkMode_s)//如果是远程帧
                    {
                        //远程数据帧
                        //标准数据帧解码
                        if (1 == (_CANParam.DataType & 1))
                        {
                            // No flip in mode 3: both parsers read the segment's stored levels
                            // directly.
                            Idecod_CANBUS_Solve_1(_CANParam, _channelsSubsection, result);
                        }
                        //扩展数据帧解码
                        if (2 == (_CANParam.DataType & 2))
                        {
                            Idecod_CANBUS_Solve_2(_CANParam, _channelsSubsection, result);
                        }
                    }
                }
            }
            else if (2 == _CANParam.SdLine)//双通道
            {
                //对链路2执行解码操作
                if (1 != _CANParam.LinkMode_d)//如果不是空闲态
                {
                    // Two-line capture repeats the single-line logic, reading LinkMode_d instead
                    // of LinkMode_s.
                    if (2 == _CANParam.LinkMode_d)//如果是普通帧
                    {
                        //那么先解码标准数据帧再解码扩展帧
                        //标准数据帧解码
                        if (1 == (_CANParam.DataType & 1))
                        {
                            if (!bChangeLine)
                            {
                                Idecod_CANBUS_Overturn(_channelsSubsection);
                                bChangeLine = true;
                            }
                            Idecod_CANBUS_Solve_1(_CANParam, _channelsSubsection, result);
                        }
                        //扩展数据帧解码
                        if (2 == (_CANParam.DataType & 2))
                        {
                            if (!bChangeLine)
                            {
                                Idecod_CANBUS_Overturn(_channelsSubsection);
                                bChangeLine = true;
                            }
                            Idecod_CANBUS_Solve_2(_CANParam, _channelsSubsection, result);
                        }
                    }
                    else if (3 == _CANParam.LinkMode_d)
                    {
                        //远程数据帧
                        //标准数据帧解码
                        if (1 == (_CANParam.DataType & 1))
                        {
                            Idecod_CANBUS_Solve_1(_CANParam, _channelsSubsection, result);
                        }
                        //扩展数据帧解码
                        if (2 == (_CANParam.DataType & 2))
                        {
                            Idecod_CANBUS_Solve_2(_CANParam, _channelsSubsection, result);
                        }
                    }
                }
            }
            // The record is appended whatever the mode and DataType, so each call adds one record,
            // possibly with both frame lists empty. The screen mapping reads it from this shared
            // store.
            IdecodChannelsUnion.UnionGlobleIdecodBusResult.CAN_Result.Add(result);
        }
        //执行解码
        public void _ExecuteDecod()
        {
            //首先检查两大重要数据的数据源是否存在问题
            if (IdecodChannelsToDigitalIsNull())
            {
                // Decodes the current capture into the shared result store. Each of the first
                // three checks clears earlier CAN results before returning, using ?. because one
                // check is for the store itself being absent. Decoding then needs, in order:
                // parameters, SdLine 1 or 2, the matching segment with at least one run, and the
                // amend flag from the alignment step. For SdLine 2 the union step must also have
                // succeeded.
                IdecodChannelsUnion
                    .UnionGlobleIdecodBusResult
                    ?.Idecod_BUSRESULTSpecifyRESClear(IdecodingMode.CAN);
                return;
            }
            //检查通道分段数据是否为空
            if (IdecodChannelsSubsection_PartsIsNull())
            {
                IdecodChannelsUnion
                    .UnionGlobleIdecodBusResult
                    ?.Idecod_BUSRESULTSpecifyRESClear(IdecodingMode.CAN);
                return;
            }
            //检查解码结果是否保存了
            if (IdecodChannelsUnionGlobleIdecodBusResultIsNull())
            {
                IdecodChannelsUnion
                    .UnionGlobleIdecodBusResult
                    ?.Idecod_BUSRESULTSpecifyRESClear(IdecodingMode.CAN);
                return;
            }
            // Past the first three checks the CAN results are cleared unconditionally. A decode
            // that stops at any later check therefore leaves no frames from an earlier decode
            // behind.
            IdecodChannelsUnion
                    .UnionGlobleIdecodBusResult
                    .Idecod_BUSRESULTSpecifyRESClear(IdecodingMode.CAN);
            //检查解码参数是否为空
            if (IdecodChannelsUnionGlobleIdecodParamsIsNull())
            {
                // Without parameters there is no SdLine to choose a channel, and the results stay
                // empty.
                return;
            }
            CANParam _CANParam = IdecodChannelsUnion
                .UnionGlobleIdecodParams
                .IdecodParams_CANParam;
            //如果不是链路1,也不是双链路
            if (_CANParam.SdLine < 1 || _CANParam.SdLine > 2)
            {
                // Only 1 (single line) and 2 (two lines) are accepted; any other SdLine leaves the
                // results empty.
                return;
            }
            IdecodChannelsSubsectionPart _channelsSubsection = null;
            if (1 == _CANParam.SdLine)
            {
                // Single-line decoding reads the segment built for chA; -1 means there is none.
                int _nIndex = IdecodChannelsSubsectionGetChannelsSubsectionPart(IdecodChannelName.chA);
                //索引错误，没有chA
                if (-1 == _nIndex)
                {
                    return;
                }
                _channelsSubsection = IdecodChannelsSubsection.IdecodChannelsSubsection_Parts[_nIndex];
                // A segment without runs has nothing to parse.
                if (_channelsSubsection.IdecodChannelsSubsectionPart_Comprs.Count <= 0)
                {
                    return;
                }
            }
            if (2 == _CANParam.SdLine)
            {
                //首先检查联合操作是否成功
                if (!Idecod_CANBUS_bUnionActionSuccessful)
                {
                    // Two-line decoding needs IdeodChannelsUnionAction to have succeeded. After a
                    // failed union the results stay empty.
                    return;
                }
                // The union segment is found by the name IdeodChannelsUnionAction gave the
                // combined channel.
                int _nIndex = IdecodChannelsSubsectionGetChannelsSubsectionPart(
                    IdecodChannelName.chAchB_Analog_Union);
                if (-1 == _nIndex)
                {
                    return;
                }
                _channelsSubsection = IdecodChannelsSubsection.IdecodChannelsSubsection_Parts[_nIndex];
                if (_channelsSubsection.IdecodChannelsSubsectionPart_Comprs.Count <= 0)
                {
                    return;
                }
            }
            //检查是否执行了补偿操作
            if (!_channelsSubsection.bIdecodChannelAmend)
            {
                // The amendment step sets this once at least one run has a bit count. The parsers
                // rely on BitWidth, so an unamended segment is not decoded.
                return;
            }
            // _channelsSubsection is assigned by this point, because SdLine is 1 or 2 and each
            // branch either set it or returned.
            this.Idecod_CANBUS_Solve(_CANParam, _channelsSubsection);
        }
        //将数据换算到屏幕像素值
        //屏幕开始，屏幕结束，位置范围
        public override void IdecodChannelsSubsectionToScreenPixelAgreement(int _nStart, int _nSize)
        {
            // The window check comes first; when it fails, every stored pixel position stays as it
            // was.
            if (!IdecodChannelsSubsectionToScreenPixelRect(_nStart, _nSize))
            {
                return;
            }
            // Without a result store there is nothing to convert.
            if (IdecodChannelsUnionGlobleIdecodBusResultIsNull())
            {
                return;
            }
            // Data-frame and remote-frame records sit in separate lists of each CAN result, so
            // each list gets its own pass.
            Idecod_CANBUS_ChannelToScreenPixelAgreement_1();
            Idecod_CANBUS_ChannelToScreenPixelAgreement_2();
        }
        /// <summary>
        /// Converts every field of every data-frame record in every stored CAN result to pixel
        /// positions. Fields shared by both layouts are always converted, and the layout-specific
        /// ones follow standard_Or_extension. A record with any value other than 1 or 2 gets only
        /// the shared fields.
        /// </summary>
        private void Idecod_CANBUS_ChannelToScreenPixelAgreement_1()
        {
            //解码结果数量
            int _nCount = IdecodChannelsUnion.UnionGlobleIdecodBusResult.CAN_Result.Count;
            if (_nCount <= 0)
            {
                return;
            }
            //循环解码结构数量所有结果
            for (int _Rcnt = 0; _Rcnt < _nCount; ++_Rcnt)
            {
                //在结果中，找1个结果-1帧的所有像素偏移量
                for (int _n = 0; _n < IdecodChannelsUnion.UnionGlobleIdecodBusResult.CAN_Result[_Rcnt].CAN_Result_1.Count; ++_n)
                {
                    //取得该结果的数据
                    CAN_RESULT_1 _Rcr = IdecodChannelsUnion.UnionGlobleIdecodBusResult.CAN_Result[_Rcnt].CAN_Result_1[_n];
                    //操作开始
                    {
                        // Each call writes the pixel start, pixel end and visibility flag of one
                        // field through ref. The identifier line covers the 11 base bits in both
                        // layouts.
                        Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.s_start, _Rcr.s_end, ref _Rcr.s_nXpx_s, ref _Rcr.s_nXpx_e, ref _Rcr.s_IsScreenPx);
                        Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.identify_start, _Rcr.identify_end, ref _Rcr.identify_nXpx_s, ref _Rcr.identify_nXpx_e, ref _Rcr.identify_IsScreenPx);
                        // 1 is the standard layout and 2 the extended one, as set when the frame
                        // was completed.
                        if (1 == _Rcr.standard_Or_extension)
                        {
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.std_rtr_start, _Rcr.std_rtr_end, ref _Rcr.std_rtr_nXpx_s, ref _Rcr.std_rtr_nXpx_e, ref _Rcr.std_rtr_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.std_ide_start, _Rcr.std_ide_end, ref _Rcr.std_ide_nXpx_s, ref _Rcr.std_ide_nXpx_e, ref _Rcr.std_ide_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.std_r0_statrt, _Rcr.std_r0_end, ref _Rcr.std_r0_nXpx_s, ref _Rcr.std_r0_nXpx_e, ref _Rcr.std_r0_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.std_dlc_start, _Rcr.std_dlc_end, ref _Rcr.std_dlc_nXpx_s, ref _Rcr.std_dlc_nXpx_e, ref _Rcr.std_dlc_IsScreenPx);
                        }
                        else if (2 == _Rcr.standard_Or_extension)
                        {
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ext_srr_start, _Rcr.ext_srr_end, ref _Rcr.ext_srr_nXpx_s, ref _Rcr.ext_srr_nXpx_e, ref _Rcr.ext_srr_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ext_ide_start, _Rcr.ext_ide_end, ref _Rcr.ext_ide_nXpx_s, ref _Rcr.ext_ide_nXpx_e, ref _Rcr.ext_ide_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ext_id_entify_start, _Rcr.ext_id_entify_end, ref _Rcr.ext_id_entify_nXpx_s, ref _Rcr.ext_id_entify_nXpx_e, ref _Rcr.ext_id_entify_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ext_rtr_start, _Rcr.ext_rtr_end, ref _Rcr.ext_rtr_nXpx_s, ref _Rcr.ext_rtr_nXpx_e, ref _Rcr.ext_rtr_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ext_r1_start, _Rcr.ext_r1_end, ref _Rcr.ext_r1_nXpx_s, ref _Rcr.ext_r1_nXpx_e, ref _Rcr.ext_r1_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ext_r0_statrt, _Rcr.ext_r0_end, ref _Rcr.ext_r0_nXpx_s, ref _Rcr.ext_r0_nXpx_e, ref _Rcr.ext_r0_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ext_dlc_start, _Rcr.ext_dlc_end, ref _Rcr.ext_dlc_nXpx_s, ref _Rcr.ext_dlc_nXpx_e, ref _Rcr.ext_dlc_IsScreenPx);
                        }
                        // Only data-frame records have data positions to convert; the remote-frame
                        // pass has no such line.
                        Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.data_start, _Rcr.data_end, ref _Rcr.data_nXpx_s, ref _Rcr.data_nXpx_e, ref _Rcr.data_IsScreenPx);
                        Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.crcSequence_start, _Rcr.crcSequence_end, ref _Rcr.crcSequence_nXpx_s, ref _Rcr.crcSequence_nXpx_e, ref _Rcr.crcSequence_IsScreenPx);
                        Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.crcBorder_start, _Rcr.crcBorder_end, ref _Rcr.crcBorder_nXpx_s, ref _Rcr.crcBorder_nXpx_e, ref _Rcr.crcBorder_IsScreenPx);
                        Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ackSlot_start, _Rcr.ackSlot_end, ref _Rcr.ackSlot_nXpx_s, ref _Rcr.ackSlot_nXpx_e, ref _Rcr.ackSlot_IsScreenPx);
                        Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ackBorder_start, _Rcr.ackBorder_end, ref _Rcr.ackBorder_nXpx_s, ref _Rcr.ackBorder_nXpx_e, ref _Rcr.ackBorder_IsScreenPx);
                        Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.eof_start, _Rcr.eof_end, ref _Rcr.eof_nXpx_s, ref _Rcr.eof_nXpx_e, ref _Rcr.eof_IsScreenPx);
                    }
                    //操作结束
                }
            }
        }
        /// <summary>
        /// Same conversion for remote-frame records, except that there is no data field and the
        /// extended identifier writes to the ext_id_* pixel fields.
        /// </summary>
        private void Idecod_CANBUS_ChannelToScreenPixelAgreement_2()
        {
            //解码结果数量
            int _nCount = IdecodChannelsUnion.UnionGlobleIdecodBusResult.CAN_Result.Count;
            if (_nCount <= 0)
            {
                return;
            }
            //循环解码结构数量所有结果
            for (int _Rcnt = 0; _Rcnt < _nCount; ++_Rcnt)
            {
                //在结果中，找1个结果-1帧的所有像素偏移量
                for (int _n = 0; _n < IdecodChannelsUnion.UnionGlobleIdecodBusResult.CAN_Result[_Rcnt].CAN_Result_2.Count; ++_n)
                {
                    //取得该结果的数据
                    CAN_RESULT_2 _Rcr = IdecodChannelsUnion.UnionGlobleIdecodBusResult.CAN_Result[_Rcnt].CAN_Result_2[_n];
                    //操作开始
                    {
                        Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.s_start, _Rcr.s_end, ref _Rcr.s_nXpx_s, ref _Rcr.s_nXpx_e, ref _Rcr.s_IsScreenPx);
                        Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.identify_start, _Rcr.identify_end, ref _Rcr.identify_nXpx_s, ref _Rcr.identify_nXpx_e, ref _Rcr.identify_IsScreenPx);
                        if (1 == _Rcr.standard_Or_extension)
                        {
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.std_rtr_start, _Rcr.std_rtr_end, ref _Rcr.std_rtr_nXpx_s, ref _Rcr.std_rtr_nXpx_e, ref _Rcr.std_rtr_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.std_ide_start, _Rcr.std_ide_end, ref _Rcr.std_ide_nXpx_s, ref _Rcr.std_ide_nXpx_e, ref _Rcr.std_ide_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.std_r0_statrt, _Rcr.std_r0_end, ref _Rcr.std_r0_nXpx_s, ref _Rcr.std_r0_nXpx_e, ref _Rcr.std_r0_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.std_dlc_start, _Rcr.std_dlc_end, ref _Rcr.std_dlc_nXpx_s, ref _Rcr.std_dlc_nXpx_e, ref _Rcr.std_dlc_IsScreenPx);
                        }
                        else if (2 == _Rcr.standard_Or_extension)
                        {
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ext_srr_start, _Rcr.ext_srr_end, ref _Rcr.ext_srr_nXpx_s, ref _Rcr.ext_srr_nXpx_e, ref _Rcr.ext_srr_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ext_ide_start, _Rcr.ext_ide_end, ref _Rcr.ext_ide_nXpx_s, ref _Rcr.ext_ide_nXpx_e, ref _Rcr.ext_ide_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ext_id_entify_start, _Rcr.ext_id_entify_end, ref _Rcr.ext_id_nXpx_s, ref _Rcr.ext_id_nXpx_e, ref _Rcr.ext_id_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ext_rtr_start, _Rcr.ext_rtr_end, ref _Rcr.ext_rtr_nXpx_s, ref _Rcr.ext_rtr_nXpx_e, ref _Rcr.ext_rtr_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ext_r1_start, _Rcr.ext_r1_end, ref _Rcr.ext_r1_nXpx_s, ref _Rcr.ext_r1_nXpx_e, ref _Rcr.ext_r1_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ext_r0_statrt, _Rcr.ext_r0_end, ref _Rcr.ext_r0_nXpx_s, ref _Rcr.ext_r0_nXpx_e, ref _Rcr.ext_r0_IsScreenPx);
                            Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ext_dlc_start, _Rcr.ext_dlc_end, ref _Rcr.ext_dlc_nXpx_s, ref _Rcr.ext_dlc_nXpx_e, ref _Rcr.ext_dlc_IsScreenPx);
                        }
                        Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.crcSequence_start, _Rcr.crcSequence_end, ref _Rcr.crcSequence_nXpx_s, ref _Rcr.crcSequence_nXpx_e, ref _Rcr.crcSequence_IsScreenPx);
                        Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.crcBorder_start, _Rcr.crcBorder_end, ref _Rcr.crcBorder_nXpx_s, ref _Rcr.crcBorder_nXpx_e, ref _Rcr.crcBorder_IsScreenPx);
                        Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ackSlot_start, _Rcr.ackSlot_end, ref _Rcr.ackSlot_nXpx_s, ref _Rcr.ackSlot_nXpx_e, ref _Rcr.ackSlot_IsScreenPx);
                        Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.ackBorder_start, _Rcr.ackBorder_end, ref _Rcr.ackBorder_nXpx_s, ref _Rcr.ackBorder_nXpx_e, ref _Rcr.ackBorder_IsScreenPx);
                        // The end-of-frame span runs from the ACK delimiter's end to the end of
                        // the run where the end of frame was found.
                        Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(_Rcr.eof_start, _Rcr.eof_end, ref _Rcr.eof_nXpx_s, ref _Rcr.eof_nXpx_e, ref _Rcr.eof_IsScreenPx);
                    }
                    //操作结束
                }
            }
        }
        /// <summary>
        /// Maps one field's sample range n_s to n_d onto the visible buffer window, clipping
        /// whatever lies outside. A position is its offset from the window start times the scale
        /// factor. Example with window 1000 to 2000 and factor 0.5: field 1200 to 1300 maps to 100
        /// to 150, 900 to 1100 to 0 to 50, 1900 to 2100 to 450 to 500, and 500 to 800 is not
        /// visible.
        /// </summary>
        private void Idecod_CANBUS_ChannelToScreenPixelAgreement_Unit(int n_s,
            int n_d,
            ref float nXpx_s,
            ref float nXpx_e,
            ref bool sIsScreenPx)
        {

            int cn_s = 0;
            int cn_d = 0;
            int offset = 0;
            // Entirely inside the window, so both ends map directly.
            if (n_s >= IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart
                && n_d <= IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd)
            {
                /*
                 * --s-----d--
                 * -----s----d
                 * --s----d---
                 * 赋值前提条件
                 * 初级条件：d - s > 0
                 * 
                 */
                //这表示起始和结束均为正常状态
                cn_s = n_s;
                cn_d = n_d;
                // The offset from the window start times the scale factor: with start 1000 and
                // factor 0.5, sample 1200 lands at 100.
                offset = cn_s - IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart;
                nXpx_s
                    = offset * IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px;
                offset = cn_d - IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart;
                nXpx_e
                    = offset * IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px;
                sIsScreenPx = true;
            }
            else if (n_s < IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart
                    && n_d >= IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart
                    && n_d <= IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd)
            {
                /*
                 * -s---d------
                 * 赋值前提条件
                 * 初级条件：d - s > 0
                 * 
                 */
                cn_s = 0;
                // Starts before the window and ends inside it, so the start is pinned to pixel 0.
                cn_d = n_d;
                nXpx_s = 0 * IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px;
                offset = cn_d - IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart;
                nXpx_e
                    = offset * IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px;
                sIsScreenPx = true;
            }
            else if (n_s <= IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd
                    && n_d > IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd)
            {
                /*
                 * ------s--d-
                 * 赋值前提条件
                 * 初级条件：d - s > 0
                 * 
                 */
                cn_s = Math.Max(n_s, IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart);
                // Ends beyond the window, so the end is pinned to the window end. Math.Max pins
                // the start too when the field also began before the window, which covers a field
                // wider than the whole window.
                cn_d = IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd;
                offset = cn_s - IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart;
                nXpx_s
                    = offset * IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px;
                offset = cn_d - IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart;
                nXpx_e
                    = offset * IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px;
                sIsScreenPx = true;
            }
            else
            {
                // Wholly outside the window. A field that was visible before is reset to 0 to 0
                // and hidden; one already hidden keeps its values.
                if (sIsScreenPx)
                {
                    sIsScreenPx = false;
                    nXpx_s = 0;
                    nXpx_e = 0;
                }
            }
        }
    }
}
