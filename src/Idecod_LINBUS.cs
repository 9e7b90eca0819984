/*
 * Decodes LIN frames from a digital channel whose signal has already been split into level runs
 * (Comprs), each carrying a level, a sample span and a length. IdecodChannelsSubsection_Alignment
 * works on one part's runs: it counts how often each run length occurs, estimates the length of
 * one bit, sorts lengths into baskets by bit multiple and stamps matching runs with IsFix and
 * BitWidth. _ExecuteDecod then hands each named part with stamped runs to Idecod_LINBUS_Solve.
 * Solve matches break, delimiter and sync, reads the identifier and data bytes, and appends one
 * LIN_RESULT per part to the shared bus result. IdecodChannelsSubsectionToScreenPixelAgreement
 * afterwards turns every recorded sample span into pixel positions.
 */
using System;
using System.Collections.Generic;


namespace DeCoderLibrary
{
    /// <summary>
    /// Holds state that lives between calls: the length histogram, its filtered copy and the basket
    /// set. Solve does not estimate the bit length itself; it reads nBasenumber from the shared
    /// basket set, so decoding uses the value left by the most recent alignment call, whichever
    /// part that call was for.
    /// </summary>
    public class Idecod_LINBUS : Idecod_Process
    {
        #region 解码相关
        /// <summary>
        /// Decodes each named channel's subsection part and leaves one LIN_RESULT per decoded part
        /// in UnionGlobleIdecodBusResult.LIN_Result. A part is passed on only when it has runs and
        /// its bIdecodChannelAmend flag is set, which IdecodChannelsSubsection_Amend raises once
        /// any run matched a basket; names that resolve to no part are skipped without error.
        /// </summary>
        public void _ExecuteDecod(List<IdecodChannelName> _IdecodChannelNames)
        {
            // Each early exit clears the LIN entries first, so a pass that cannot run leaves no
            // frames from an earlier pass behind; the ?. skips the clear when the bus result
            // object itself is missing.
            if (IdecodChannelsToDigitalIsNull())
            {
                IdecodChannelsUnion.UnionGlobleIdecodBusResult?.Idecod_BUSRESULTSpecifyRESClear(IdecodingMode.LIN);
                return;
            }
            if (IdecodChannelsSubsection_PartsIsNull())
            {
                IdecodChannelsUnion.UnionGlobleIdecodBusResult?.Idecod_BUSRESULTSpecifyRESClear(IdecodingMode.LIN);
                return;
            }

            if (IdecodChannelsUnionGlobleIdecodBusResultIsNull())
            {
                IdecodChannelsUnion.UnionGlobleIdecodBusResult?.Idecod_BUSRESULTSpecifyRESClear(IdecodingMode.LIN);
                return;
            }

            IdecodChannelsUnion.UnionGlobleIdecodBusResult.Idecod_BUSRESULTSpecifyRESClear(IdecodingMode.LIN);//解码前清记录

            // The LIN entries are already empty at this point, so missing parameters or an empty
            // name list end the pass with no LIN results at all rather than stale ones.
            if (IdecodChannelsUnionGlobleIdecodParamsIsNull())
            {
                return;
            }

            if (_IdecodChannelNames.Count <= 0)
            {
                return;
            }
            LINParam _LINParam = IdecodChannelsUnion.UnionGlobleIdecodParams.IdecodParams_LINParam;

            IdecodChannelsSubsectionPart CP = null;

            int nIndex = -1;
            // A name listed twice sends the same part through Solve twice and appends two results;
            // on the second pass every run marked IsOwner by the first is refused as a break field
            // or delimiter, and IsOwner is never cleared in this class.
            for (int nCNames = 0; nCNames < _IdecodChannelNames.Count; nCNames++)
            {
                // -1 means no subsection part carries this name.
                nIndex = IdecodChannelsSubsectionGetChannelsSubsectionPart(_IdecodChannelNames[nCNames]);
                if (-1 != nIndex)
                {
                    CP = IdecodChannelsSubsection.IdecodChannelsSubsection_Parts[nIndex];
                    if (CP.IdecodChannelsSubsectionPart_Comprs.Count > 0 && CP.bIdecodChannelAmend)
                    {
                        Idecod_LINBUS_Solve(_LINParam, CP);
                    }
                }
            }
        }

        /// <summary>
        /// Histogram of run lengths for the part being aligned: Key is how many runs had the
        /// length, Value is the length itself (Compr.count). FunInlineBitWidth fills it and sorts
        /// it by Key, most frequent first; alignment clears it before each use.
        /// </summary>
        List<KeyValuePair<int, int>> UntreatedKeyVals = new List<KeyValuePair<int, int>>();
        /// <summary>
        /// Raised only when FunInlineBitWidth has produced at least one histogram entry; alignment
        /// stops early while it is false.
        /// </summary>
        bool bUntreatedKeyVals;

        /// <summary>
        /// Filtered copy of the histogram with the same Key and Value meaning, built by
        /// FunInlineFilter. FunInlineBasket reads its first entries by index, so its order and
        /// count must stay fixed across the basket calls of one filter pass.
        /// </summary>
        public List<KeyValuePair<int, int>> KeyVals = new List<KeyValuePair<int, int>>();
        /// <summary>
        /// Raised at the end of FunInlineFilter once basket sorting has run; while it stays false,
        /// alignment amends no run.
        /// </summary>
        bool bKeyVals;

        /// <summary>
        /// Compared with &lt;=, so with its default of 0 this rule drops nothing, since every
        /// histogram entry has a count of at least 1; a value of 1 would drop every length seen
        /// only once.
        /// </summary>
        private int Idecod_LINBUS_FilterLeastAppear;//小于此值出现的位宽去除
        /// <summary>
        /// Compared with &gt;, so run lengths of 4 or less are left out of KeyVals and never reach
        /// a basket in FunInlineFilter.
        /// </summary>
        private int Idecod_LINBUS_FilterBitMinWidth = 4;//小于此值出现的位宽去除

        /// <summary>
        /// Carries nBasenumber, the estimated length of one bit in the units of Compr.count, and
        /// the baskets for multiples 1 to 10 plus Basket_X. Alignment calls its init at the start
        /// of each pass.
        /// </summary>
        Idecod_BUSBaskets Idecod_LINBUSBaskets = new Idecod_BUSBaskets();

        /// <summary>
        /// Scans one part's runs for LIN headers and reads the data bytes after each. A header is
        /// accepted only as a fixed run sequence: an unclaimed low run of at least 11 bits, an
        /// unclaimed high run, nine one-bit runs 0,1,0,1,0,1,0,1,0 and a high stop run. Positions
        /// come from dis_s and dis_e, and a position inside a multi-bit run is interpolated as
        /// dis_s plus whole bit lengths. Each recorded frame marks its runs IsOwner so later
        /// starting points skip them.
        /// </summary>
        private void Idecod_LINBUS_Solve(LINParam _LINParam, IdecodChannelsSubsectionPart _channelsSubsectionPart)
        {
            IdecodChannelsSubsectionPart CP = _channelsSubsectionPart;
            // Truncated to an int, so a bit length of 104.7 acts as 104 in every interpolated
            // position below; it is only read here, so alignment must have set it before.
            int nBaseNumber = (int)Idecod_LINBUSBaskets.nBasenumber;
            LIN_RESULT lin_Result = new LIN_RESULT();
            lin_Result.IdecodChannelsNoodle_Name = CP.IdecodChannel_Name;
            lin_Result.IdecodChannelsNoodle_Type = CP.IdecodChannelsNoodle_Type;
            // Example: an IdecodChannel_nMin of 10 gives a threshold of 7, and 3 or less gives 0
            // instead of a negative value.
            lin_Result.bthreshold = (byte)Math.Max(CP.IdecodChannel_nMin - 3, 0);//半个bit的宽度
            LIN_RESULT_DETAILED lin_Result_Detailed;
            int Comprs_Count = CP.IdecodChannelsSubsectionPart_Comprs.Count;
            // n is the candidate break-field index, and m and k_index walk forward from it.
            // k_Datacnt holds the index of the last run whose stop bit was accepted; the frame
            // claims runs n through it when it is kept.
            int n = 0;
            int m = 0;
            int k_index = 0;
            int k_endIndex = 0;
            int k_Cyc = 0;
            int k_Datacnt = 0;
            int k_BitsLeft = 0;
            // bInBDPart becomes true once the identifier byte has been fully read; bEndPart marks
            // that a step past the last run cut a read short.
            bool bInBDPart = false;
            bool bEndPart = false;
            // Every run index is tried as a break field in turn; a rejected candidate just moves
            // on to the next index and undoes nothing found before.
            for (; n < Comprs_Count; n++)
            {
                IdecodChannelsSubsectionCompr Compr = CP.IdecodChannelsSubsectionPart_Comprs[n];
                bInBDPart = false;
                m = n;
                // A break candidate must be a fixed low run of 11 or more bit lengths that no
                // earlier frame has claimed, so runs already consumed by a frame are never read as
                // a new break.
                if ((!Compr.IsOwner) && Compr.IsFix && 0 == Compr.data && Compr.BitWidth >= 11)//break field
                {
                    m = n + 1;
                    // A break in the last run cannot be followed by a header, and since n only
                    // grows no later candidate can be either, so the scan ends.
                    if (m >= Comprs_Count)
                    {
                        break;
                    }
                    Compr = CP.IdecodChannelsSubsectionPart_Comprs[m];
                    // The delimiter only has to be fixed, unclaimed, high and at least one bit
                    // long; its length is not checked beyond that.
                    if (Compr.IsFix && (!Compr.IsOwner) && 0 != Compr.data && Compr.BitWidth >= 1)//divider
                    {
                        m = n + 2;
                        // m + 9 is the sync stop run at n + 11, so this test makes runs n through
                        // n + 11 safe to index without further bounds checks.
                        if (m + 9 < Comprs_Count)
                        {
                            Compr = CP.IdecodChannelsSubsectionPart_Comprs[m];
                            // The sync field is matched run by run: the start bit and then
                            // 1,0,1,0,1,0,1,0, each exactly one bit long, which is 0x55 sent low
                            // bit first. Any of these runs stamped with a BitWidth other than 1
                            // rejects the candidate.
                            if (Compr.IsFix && 0 == Compr.data)//开始位
                            {
                                k_index = m;
                                Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                if (Compr.IsFix && 1 == Compr.BitWidth && 0 == Compr.data)//0
                                {
                                    k_index = k_index + 1;
                                    Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                    if (Compr.IsFix && 1 == Compr.BitWidth && 1 == Compr.data)//1
                                    {
                                        k_index = k_index + 1;
                                        Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                        if (Compr.IsFix && 1 == Compr.BitWidth && 0 == Compr.data)//0
                                        {
                                            k_index = k_index + 1;
                                            Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                            if (Compr.IsFix && 1 == Compr.BitWidth && 1 == Compr.data)//1
                                            {
                                                k_index = k_index + 1;
                                                Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                if (Compr.IsFix && 1 == Compr.BitWidth && 0 == Compr.data)//0
                                                {
                                                    k_index = k_index + 1;
                                                    Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                    if (Compr.IsFix && 1 == Compr.BitWidth && 1 == Compr.data)//1
                                                    {
                                                        k_index = k_index + 1;
                                                        Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                        if (Compr.IsFix && 1 == Compr.BitWidth && 0 == Compr.data)//0
                                                        {
                                                            k_index = k_index + 1;
                                                            Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                            if (Compr.IsFix && 1 == Compr.BitWidth && 1 == Compr.data)//1
                                                            {
                                                                k_index = k_index + 1;
                                                                Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                if (Compr.IsFix && 1 == Compr.BitWidth && 0 == Compr.data)//0
                                                                {
                                                                    k_index = k_index + 1;
                                                                    Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                    // The sync stop run may be longer than one bit,
                                                                    // because it also holds the idle time before the
                                                                    // identifier; only its level is tested.
                                                                    if (Compr.IsFix && 1 == Compr.data)//结束位
                                                                    {
                                                                        k_Cyc = 0;
                                                                        k_Datacnt = 0;
                                                                        bool sIsOwner = false;
                                                                        lin_Result_Detailed = new LIN_RESULT_DETAILED();
                                                                        // The matched runs are read again from n to record
                                                                        // their spans; the IsFix tests repeat checks already
                                                                        // passed above.
                                                                        k_index = n;
                                                                        Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                        if (Compr.IsFix)
                                                                        {
                                                                            // Break and delimiter spans are the whole runs,
                                                                            // dis_s to dis_e.
                                                                            lin_Result_Detailed.break_Field_s = Compr.dis_s;
                                                                            lin_Result_Detailed.break_Field_e = Compr.dis_e;
                                                                            k_index = n + 1;
                                                                            Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                            if (Compr.IsFix)
                                                                            {
                                                                                lin_Result_Detailed.break_Delimiter_s = Compr.dis_s;
                                                                                lin_Result_Detailed.break_Delimiter_e = Compr.dis_e;
                                                                                k_index = n + 2;
                                                                                Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                if (Compr.IsFix)
                                                                                {
                                                                                    // The sync span recorded here covers only the
                                                                                    // start-bit run at n + 2, from its dis_s to its
                                                                                    // dis_e.
                                                                                    lin_Result_Detailed.SyncByteField_s = Compr.dis_s;
                                                                                    lin_Result_Detailed.SyncByteField_s_e = Compr.dis_e;
                                                                                    // The sync value is written directly; the run
                                                                                    // pattern matched above has already fixed every bit.
                                                                                    lin_Result_Detailed.SyncByteField_Data = 0X55;
                                                                                    k_index = n + 2 + 9;
                                                                                    Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                    if (Compr.IsFix)
                                                                                    {
                                                                                        lin_Result_Detailed.SyncByteField_Stop_s = Compr.dis_s;
                                                                                        // The stop run is split at half its length: the
                                                                                        // first part is the stop bit, the rest the space
                                                                                        // before the identifier. Example: dis_s 1000, dis_e
                                                                                        // 1300 and count 300 give a stop of 1000 to 1150 and
                                                                                        // a space of 1150 to 1300.
                                                                                        lin_Result_Detailed.SyncByteField_Stop_e = Compr.dis_e - Compr.count / 2;

                                                                                        lin_Result_Detailed.InterByteSpace1_s = lin_Result_Detailed.SyncByteField_Stop_e;
                                                                                        lin_Result_Detailed.InterByteSpace1_e = Compr.dis_e;

                                                                                        // The identifier's start bit is the run right after
                                                                                        // the sync stop; if that run is missing or not
                                                                                        // fixed, the header is dropped without a result and
                                                                                        // the scan moves on to n + 1.
                                                                                        k_index = n + 2 + 10;
                                                                                        if (k_index < Comprs_Count)
                                                                                        {
                                                                                            Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                            if (Compr.IsFix)
                                                                                            {
                                                                                                lin_Result_Detailed.FrameId_Start_s = Compr.dis_s;
                                                                                                // count / BitWidth is one bit length of this run in
                                                                                                // integer arithmetic. Example: a low run of count
                                                                                                // 400 and BitWidth 2 gives a start bit ending 200
                                                                                                // after dis_s, and the identifier's first slot is
                                                                                                // the run's second one.
                                                                                                lin_Result_Detailed.FrameId_Start_e = lin_Result_Detailed.FrameId_Start_s + Compr.count / Compr.BitWidth;
                                                                                                lin_Result_Detailed.FrameId_s = lin_Result_Detailed.FrameId_Start_e;

                                                                                                // k_BitsLeft counts the bit slots still unread in
                                                                                                // the current run. One slot of this run was used by
                                                                                                // the start bit.
                                                                                                k_BitsLeft = Compr.BitWidth - 1;
                                                                                                // Eight slots are read: six identifier bits followed
                                                                                                // by the two parity bits.
                                                                                                k_endIndex = 8;//帧id结束cyc
                                                                                                k_Cyc = 0;
                                                                                                k_index = n + 2 + 10;
                                                                                                bEndPart = false;
                                                                                                // The start bit used the whole run, so reading moves
                                                                                                // to the next run; with none left the header is
                                                                                                // abandoned and the next n is tried.
                                                                                                if (k_BitsLeft <= 0)
                                                                                                {
                                                                                                    k_index++;
                                                                                                    // k_index + 1 > Comprs_Count is the same as k_index
                                                                                                    // >= Comprs_Count; the same test guards every step
                                                                                                    // to the next run below.
                                                                                                    if (k_index + 1 > Comprs_Count)
                                                                                                    {
                                                                                                        continue;
                                                                                                    }
                                                                                                    Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                                    k_BitsLeft = Compr.BitWidth;
                                                                                                }
                                                                                                // Each slot shifts the byte right and sets bit 7 for
                                                                                                // a high level, so after eight slots the first slot
                                                                                                // received sits in bit 0. A run of BitWidth 3 feeds
                                                                                                // three equal bits before k_index moves on. Example:
                                                                                                // slots 0,1,0,0,1,0,0,1 give 0x92.
                                                                                                do
                                                                                                {
                                                                                                    lin_Result_Detailed.FrameId_Data >>= 1;
                                                                                                    Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                                    if (1 == Compr.data)
                                                                                                    {
                                                                                                        lin_Result_Detailed.FrameId_Data |= 0x80;
                                                                                                    }
                                                                                                    k_BitsLeft--;
                                                                                                    k_Cyc++;
                                                                                                    // The next run is loaded as soon as one is used up,
                                                                                                    // so on leaving this loop k_BitsLeft is normally
                                                                                                    // either the unread rest of a run or a fresh run's
                                                                                                    // full BitWidth.
                                                                                                    if (k_BitsLeft <= 0)
                                                                                                    {
                                                                                                        k_index++;
                                                                                                        // Running out inside the identifier sets bEndPart,
                                                                                                        // and nothing of this header is recorded.
                                                                                                        if (k_index + 1 > Comprs_Count)
                                                                                                        {
                                                                                                            bEndPart = true;
                                                                                                            break;
                                                                                                        }

                                                                                                        Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                                        k_BitsLeft = Compr.BitWidth;
                                                                                                    }
                                                                                                }
                                                                                                while (k_Cyc != k_endIndex);

                                                                                                if (!bEndPart)
                                                                                                {
                                                                                                    bInBDPart = true;

                                                                                                    // The loop above already loaded a fresh run whenever
                                                                                                    // one was used up, so this branch acts only when the
                                                                                                    // loaded run has a BitWidth of 0 or less. Its break
                                                                                                    // is outside any inner loop, so it leaves the for
                                                                                                    // loop over n and ends the scan of this part.
                                                                                                    if (k_BitsLeft <= 0)
                                                                                                    {
                                                                                                        k_index++;
                                                                                                        if (k_index + 1 > Comprs_Count)
                                                                                                        {
                                                                                                            bEndPart = true;
                                                                                                            break;
                                                                                                        }

                                                                                                        Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                                        k_BitsLeft = Compr.BitWidth;
                                                                                                    }

                                                                                                    ///////////////////////计算p0
                                                                                                    if (!bEndPart)
                                                                                                    {
                                                                                                        Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                                        // FrameId_e is the end of the last slot read: dis_s
                                                                                                        // of the current run plus the slots already used in
                                                                                                        // it. Example: dis_s 5000, count 600, BitWidth 3 and
                                                                                                        // 2 slots left give 5000 + 200 = 5200; a fresh run
                                                                                                        // gives its own dis_s, the end of the previous run.
                                                                                                        lin_Result_Detailed.FrameId_e = Compr.dis_s + (Compr.count / Compr.BitWidth) * (Compr.BitWidth - k_BitsLeft);

                                                                                                        // The last two slots read are the parity bits, so P0
                                                                                                        // spans the slot two bit lengths before FrameId_e
                                                                                                        // and P1 the final slot up to FrameId_e. Example:
                                                                                                        // FrameId_e 5200 and a bit length of 100 place P0 at
                                                                                                        // 5000 to 5100 and P1 at 5100 to 5200.
                                                                                                        lin_Result_Detailed.FrameId_P0_s = lin_Result_Detailed.FrameId_e - (nBaseNumber * 2);
                                                                                                        // Bit 6 of the received byte is P0 and bit 7 is P1;
                                                                                                        // 0x92 gives P0 = 0 and P1 = 1.
                                                                                                        lin_Result_Detailed.FrameId_P0_Data = (lin_Result_Detailed.FrameId_Data & 0x40) >> 6;
                                                                                                        /////////
                                                                                                        lin_Result_Detailed.FrameId_P0_e = lin_Result_Detailed.FrameId_P0_s + (nBaseNumber);

                                                                                                        /////////////////////////////////////////////////////
                                                                                                        lin_Result_Detailed.FrameId_P1_s = lin_Result_Detailed.FrameId_P0_e;
                                                                                                        lin_Result_Detailed.FrameId_P1_Data = (lin_Result_Detailed.FrameId_Data & 0x80) >> 7;
                                                                                                        lin_Result_Detailed.FrameId_P1_e = lin_Result_Detailed.FrameId_e;

                                                                                                        // The identifier span is cut back to where P0 begins
                                                                                                        // and the byte keeps its low six bits, so 0x92
                                                                                                        // becomes 0x12.
                                                                                                        lin_Result_Detailed.FrameId_e = lin_Result_Detailed.FrameId_P0_s;
                                                                                                        ////////////////////////////////////////////////////
                                                                                                        lin_Result_Detailed.FrameId_Data = (lin_Result_Detailed.FrameId_Data & 0x3F);
                                                                                                        // With no slot left in the current run, the whole
                                                                                                        // next run is taken as the identifier's stop bit;
                                                                                                        // otherwise the stop takes one bit length right
                                                                                                        // after P1 in the current run. The stop's level is
                                                                                                        // not examined in either case.
                                                                                                        if (k_BitsLeft >= 0)
                                                                                                        {
                                                                                                            if (0 == k_BitsLeft)
                                                                                                            {
                                                                                                                k_index++;
                                                                                                                // A missing stop run drops this header although the
                                                                                                                // identifier was read: continue moves to the next n
                                                                                                                // without adding the detail.
                                                                                                                if (k_index + 1 > Comprs_Count)
                                                                                                                {
                                                                                                                    continue;
                                                                                                                }
                                                                                                                Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                                                // The stop spans the whole next run, and because
                                                                                                                // k_BitsLeft stays 0 the step below moves past that
                                                                                                                // run, idle time included.
                                                                                                                lin_Result_Detailed.FrameId_Stop_s = Compr.dis_s;
                                                                                                                lin_Result_Detailed.FrameId_Stop_e = Compr.dis_e;
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                // Example: P1 ending at 5200 with a bit length of
                                                                                                                // 100 gives a stop of 5200 to 5300.
                                                                                                                lin_Result_Detailed.FrameId_Stop_s = lin_Result_Detailed.FrameId_P1_e;
                                                                                                                lin_Result_Detailed.FrameId_Stop_e = lin_Result_Detailed.FrameId_Stop_s + nBaseNumber;
                                                                                                                k_BitsLeft--;
                                                                                                            }

                                                                                                            // If no data byte is accepted afterwards, the frame
                                                                                                            // still claims runs up to the one holding the
                                                                                                            // identifier's stop.
                                                                                                            k_Datacnt = k_index;
                                                                                                            if (k_BitsLeft <= 0)
                                                                                                            {
                                                                                                                k_index++;
                                                                                                                if (k_index + 1 > Comprs_Count)
                                                                                                                {
                                                                                                                    continue;
                                                                                                                }
                                                                                                                Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                                                k_BitsLeft = Compr.BitWidth;
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                // The rest of the current run is counted as a single
                                                                                                                // slot, however many bit lengths remain, so the slot
                                                                                                                // after it is where the next start bit must be.
                                                                                                                // Example: 4 slots left become 1.
                                                                                                                if (k_BitsLeft > 1)
                                                                                                                {
                                                                                                                    k_BitsLeft = 1;
                                                                                                                }

                                                                                                            }

                                                                                                            // b_0xff is judged afresh at each pass: true when the
                                                                                                            // pass begins on a high run (inter-byte space).
                                                                                                            bool b_0xff = true;//全0xff
                                                                                                            // b_0x00 stays true unless a slot expected to be a
                                                                                                            // start bit is high or one expected to be a stop bit
                                                                                                            // is low; either case ends the data scan.
                                                                                                            bool b_0x00 = true;

                                                                                                            b_0xff = true;

                                                                                                            // Each pass reads at most one data byte: an optional
                                                                                                            // space slot, the start bit, eight data slots and
                                                                                                            // the stop. A pass that fails any check breaks out
                                                                                                            // before the Add, so only complete bytes are kept;
                                                                                                            // the loop also ends once k_index passes the last
                                                                                                            // run.
                                                                                                            do
                                                                                                            {
                                                                                                                Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                                                b_0xff = true;

                                                                                                                if (b_0xff)
                                                                                                                {
                                                                                                                    if (1 != Compr.data)
                                                                                                                    {
                                                                                                                        b_0xff = false;//不全是0xff
                                                                                                                    }
                                                                                                                }
                                                                                                                LIN_RESULT_DETAILED_DATAFIELD LIN_Result_Detailed_DataField = new LIN_RESULT_DETAILED_DATAFIELD();

                                                                                                                // While in high idle after the previous stop, the
                                                                                                                // current high slot is drawn as inter-byte space and
                                                                                                                // consumed. The start bit is then looked for in the
                                                                                                                // next slot.
                                                                                                                if (b_0xff)
                                                                                                                {
                                                                                                                    // A one-bit run is taken whole; a wider run is cut
                                                                                                                    // into bit lengths, and its last slot is stretched
                                                                                                                    // to dis_e.
                                                                                                                    if (1 == Compr.BitWidth)
                                                                                                                    {
                                                                                                                        LIN_Result_Detailed_DataField.InterByteSpace_Data_s = Compr.dis_s;
                                                                                                                        LIN_Result_Detailed_DataField.InterByteSpace_Data_e = Compr.dis_e;
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        // Because the slots left were cut to 1 after a stop,
                                                                                                                        // the space lands on the run's last bit length.
                                                                                                                        // Example: dis_s 6000, BitWidth 5 and a bit length
                                                                                                                        // of 100 put the space from 6400 to dis_e.
                                                                                                                        LIN_Result_Detailed_DataField.InterByteSpace_Data_s = Compr.dis_s + (Compr.BitWidth - k_BitsLeft) * nBaseNumber;
                                                                                                                        if (1 == k_BitsLeft)
                                                                                                                        {
                                                                                                                            LIN_Result_Detailed_DataField.InterByteSpace_Data_e = Compr.dis_e;
                                                                                                                        }
                                                                                                                        else
                                                                                                                        {
                                                                                                                            LIN_Result_Detailed_DataField.InterByteSpace_Data_e = LIN_Result_Detailed_DataField.InterByteSpace_Data_s + nBaseNumber;
                                                                                                                        }
                                                                                                                    }

                                                                                                                    k_BitsLeft--;
                                                                                                                    if (k_BitsLeft <= 0)
                                                                                                                    {
                                                                                                                        // Ending here still records the frame with the bytes
                                                                                                                        // already added.
                                                                                                                        k_index++;
                                                                                                                        if (k_index + 1 > Comprs_Count)
                                                                                                                        {
                                                                                                                            bEndPart = true;
                                                                                                                            break;
                                                                                                                        }
                                                                                                                        Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                                                        k_BitsLeft = Compr.BitWidth;
                                                                                                                    }
                                                                                                                }
                                                                                                                else
                                                                                                                {

                                                                                                                    // When the start bit follows the previous stop with
                                                                                                                    // no space slot, a space is made by halving that
                                                                                                                    // stop: the first data byte halves the identifier's
                                                                                                                    // stop, later ones the last data field's stop.
                                                                                                                    // Example: a stop of 2000 to 2400 becomes 2000 to
                                                                                                                    // 2200 and the space 2200 to 2400. The halving stays
                                                                                                                    // even if this byte is later dropped.
                                                                                                                    if (lin_Result_Detailed.DataFields.Count <= 0)
                                                                                                                    {
                                                                                                                        LIN_Result_Detailed_DataField.InterByteSpace_Data_e = lin_Result_Detailed.FrameId_Stop_e;
                                                                                                                        lin_Result_Detailed.FrameId_Stop_e = lin_Result_Detailed.FrameId_Stop_s + (lin_Result_Detailed.FrameId_Stop_e - lin_Result_Detailed.FrameId_Stop_s) / 2;
                                                                                                                        LIN_Result_Detailed_DataField.InterByteSpace_Data_s = lin_Result_Detailed.FrameId_Stop_e;
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        int _lIndex = lin_Result_Detailed.DataFields.Count - 1;
                                                                                                                        LIN_Result_Detailed_DataField.InterByteSpace_Data_e = lin_Result_Detailed.DataFields[_lIndex].DataField_Data_Stop_e;
                                                                                                                        lin_Result_Detailed.DataFields[_lIndex].DataField_Data_Stop_e =
                                                                                                                        lin_Result_Detailed.DataFields[_lIndex].DataField_Data_Stop_s + (lin_Result_Detailed.DataFields[_lIndex].DataField_Data_Stop_e - lin_Result_Detailed.DataFields[_lIndex].DataField_Data_Stop_s) / 2;
                                                                                                                        LIN_Result_Detailed_DataField.InterByteSpace_Data_s = lin_Result_Detailed.DataFields[_lIndex].DataField_Data_Stop_e;
                                                                                                                    }


                                                                                                                }
                                                                                                                // The start bit must be low; a high slot here ends
                                                                                                                // the data scan with b_0x00 false and keeps the
                                                                                                                // bytes already read.
                                                                                                                Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                                                if (Compr.data != 0)
                                                                                                                {
                                                                                                                    b_0x00 = false;
                                                                                                                    break;
                                                                                                                }


                                                                                                                if (1 == Compr.BitWidth)
                                                                                                                {
                                                                                                                    LIN_Result_Detailed_DataField.DataField_s_s = Compr.dis_s;
                                                                                                                    LIN_Result_Detailed_DataField.DataField_s_e = Compr.dis_e;
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    // Same placement as for the space: the start bit
                                                                                                                    // takes the current slot, and only a run's last slot
                                                                                                                    // ends at dis_e.
                                                                                                                    LIN_Result_Detailed_DataField.DataField_s_s = Compr.dis_s + (Compr.BitWidth - k_BitsLeft) * nBaseNumber;
                                                                                                                    if (1 == k_BitsLeft)
                                                                                                                    {
                                                                                                                        LIN_Result_Detailed_DataField.DataField_s_e = Compr.dis_e;
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        LIN_Result_Detailed_DataField.DataField_s_e = LIN_Result_Detailed_DataField.DataField_s_s + nBaseNumber;
                                                                                                                    }
                                                                                                                }
                                                                                                                k_BitsLeft--;
                                                                                                                if (k_BitsLeft <= 0)
                                                                                                                {
                                                                                                                    k_index++;
                                                                                                                    if (k_index + 1 > Comprs_Count)
                                                                                                                    {
                                                                                                                        bEndPart = true;
                                                                                                                        break;
                                                                                                                    }
                                                                                                                    Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                                                    k_BitsLeft = Compr.BitWidth;
                                                                                                                }

                                                                                                                // Data slots begin where the start bit ends.
                                                                                                                LIN_Result_Detailed_DataField.DataField_Data_s = LIN_Result_Detailed_DataField.DataField_s_e;

                                                                                                                k_endIndex = 8;//结束cyc
                                                                                                                k_Cyc = 0;
                                                                                                                // Same low-bit-first assembly as the identifier;
                                                                                                                // slots 1,0,0,0,0,0,0,0 give 0x01.
                                                                                                                do
                                                                                                                {
                                                                                                                    Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];

                                                                                                                    LIN_Result_Detailed_DataField.DataField_Data >>= 1;
                                                                                                                    if (1 == Compr.data)
                                                                                                                    {
                                                                                                                        LIN_Result_Detailed_DataField.DataField_Data |= 0x80;
                                                                                                                    }
                                                                                                                    k_BitsLeft--;
                                                                                                                    k_Cyc++;
                                                                                                                    if (k_BitsLeft <= 0)
                                                                                                                    {
                                                                                                                        k_index++;
                                                                                                                        // Running out inside a byte drops that partial byte;
                                                                                                                        // the frame is still recorded with the bytes before
                                                                                                                        // it.
                                                                                                                        if (k_index + 1 > Comprs_Count)
                                                                                                                        {
                                                                                                                            bEndPart = true;
                                                                                                                            break;
                                                                                                                        }
                                                                                                                        Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                                                        k_BitsLeft = Compr.BitWidth;
                                                                                                                    }
                                                                                                                }
                                                                                                                while (k_Cyc != k_endIndex);

                                                                                                                if (bEndPart)
                                                                                                                {
                                                                                                                    break;
                                                                                                                }

                                                                                                                Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                                                // The data span ends at the start of the current
                                                                                                                // slot, the same position rule as FrameId_e.
                                                                                                                LIN_Result_Detailed_DataField.DataField_Data_e = Compr.dis_s + (Compr.BitWidth - k_BitsLeft) * nBaseNumber;

                                                                                                                // The stop slot must be high; a low level drops this
                                                                                                                // byte and ends the data scan.
                                                                                                                if (1 != Compr.data)
                                                                                                                {
                                                                                                                    b_0x00 = false;
                                                                                                                    break;
                                                                                                                }


                                                                                                                // The stop span follows the start bit's rule: the
                                                                                                                // whole run when it is one bit wide, otherwise one
                                                                                                                // bit length, or up to dis_e for the run's last
                                                                                                                // slot.
                                                                                                                if (1 == Compr.BitWidth)
                                                                                                                {
                                                                                                                    LIN_Result_Detailed_DataField.DataField_Data_Stop_s = Compr.dis_s;
                                                                                                                    LIN_Result_Detailed_DataField.DataField_Data_Stop_e = Compr.dis_e;
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    LIN_Result_Detailed_DataField.DataField_Data_Stop_s = Compr.dis_s + (Compr.BitWidth - k_BitsLeft) * nBaseNumber;
                                                                                                                    if (1 == k_BitsLeft)
                                                                                                                    {
                                                                                                                        LIN_Result_Detailed_DataField.DataField_Data_Stop_e = Compr.dis_e;
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        LIN_Result_Detailed_DataField.DataField_Data_Stop_e = LIN_Result_Detailed_DataField.DataField_Data_Stop_s + nBaseNumber;
                                                                                                                    }
                                                                                                                }
                                                                                                                // Ownership extends to this stop's run only now,
                                                                                                                // after the stop has been accepted.
                                                                                                                k_Datacnt = k_index;
                                                                                                                k_BitsLeft--;
                                                                                                                if (k_BitsLeft <= 0)
                                                                                                                {
                                                                                                                    k_index++;
                                                                                                                    if (k_index + 1 > Comprs_Count)
                                                                                                                    {
                                                                                                                        bEndPart = true;
                                                                                                                        break;
                                                                                                                    }
                                                                                                                    Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                                                    k_BitsLeft = Compr.BitWidth;
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    // As after the identifier's stop, the rest of the
                                                                                                                    // run is cut to one slot, the space before the next
                                                                                                                    // byte.
                                                                                                                    if (k_BitsLeft > 1)
                                                                                                                    {
                                                                                                                        k_BitsLeft = 1;
                                                                                                                    }

                                                                                                                }
                                                                                                                // Reached only after the start bit, eight data slots
                                                                                                                // and the stop all passed.
                                                                                                                lin_Result_Detailed.DataFields.Add(LIN_Result_Detailed_DataField);


                                                                                                            }
                                                                                                            while (k_index <= (Comprs_Count - 1));
                                                                                                            //////////////////////////////////

                                                                                                            if (bInBDPart)
                                                                                                            {
                                                                                                                // bInBDPart was set once the identifier was read and
                                                                                                                // is reset only at the top of each n, so every
                                                                                                                // header that gets here is added, with however many
                                                                                                                // data bytes were kept, possibly none.
                                                                                                                lin_Result.Ilin_Result.Add(lin_Result_Detailed);
                                                                                                            }

                                                                                                            // The detail was just added, so Ilin_Result is not
                                                                                                            // empty and both tests pass: runs n through
                                                                                                            // k_Datacnt are always marked here. Break and
                                                                                                            // delimiter candidates must be unowned, so later
                                                                                                            // values of n inside this frame are skipped.
                                                                                                            if (0 != lin_Result.Ilin_Result.Count || !bEndPart)
                                                                                                            {
                                                                                                                if (0 != lin_Result.Ilin_Result.Count || b_0x00)
                                                                                                                {
                                                                                                                    sIsOwner = true;
                                                                                                                    if (sIsOwner)
                                                                                                                    {
                                                                                                                        for (k_index = n; k_index <= k_Datacnt; k_index++)
                                                                                                                        {
                                                                                                                            Compr = CP.IdecodChannelsSubsectionPart_Comprs[k_index];
                                                                                                                            Compr.IsOwner = true;
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }


                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // One LIN_RESULT is appended for each decoded part even when it holds no frame, so
            // this list follows the parts processed, not the frames found.
            IdecodChannelsUnion.UnionGlobleIdecodBusResult.LIN_Result.Add(lin_Result);

            n = 0;
        }

        /// <summary>
        /// Builds the length histogram in UntreatedKeyVals by a linear search on Value, so a length
        /// seen three times ends as (3, length). Example: lengths 100, 100, 205, 100 give (3, 100)
        /// and (1, 205). It appends to whatever the list holds, so alignment clears it first.
        /// </summary>
        private void FunInlineBitWidth(List<IdecodChannelsSubsectionCompr> _Compr)
        {
            int n_0, Comprs_Count_0, nIndex_0, datbw_0;
            n_0 = 0;
            Comprs_Count_0 = _Compr.Count;
            nIndex_0 = -1;
            for (int k = 0; k < Comprs_Count_0; k++)
            {
                n_0 = 0;
                datbw_0 = _Compr[k].count;

                nIndex_0 = UntreatedKeyVals.FindIndex(x => { return x.Value == datbw_0; });

                if (-1 == nIndex_0)
                {
                    n_0 = 1;
                    UntreatedKeyVals.Add(new KeyValuePair<int, int>(n_0, datbw_0));

                }
                else
                {
                    datbw_0 = UntreatedKeyVals[nIndex_0].Value;
                    n_0 = UntreatedKeyVals[nIndex_0].Key + 1;
                    UntreatedKeyVals[nIndex_0] = new KeyValuePair<int, int>(n_0, datbw_0);
                }

            }//数量换算

            // Reached only with empty input, which alignment already turns away.
            if (UntreatedKeyVals.Count <= 0)
            {
                return;
            }

            // Most frequent length first; List.Sort is not stable, so the order of equal counts is
            // not fixed.
            UntreatedKeyVals.Sort(delegate(KeyValuePair<int, int> x, KeyValuePair<int, int> y)
           {
               return y.Key.CompareTo(x.Key);
           });

            bUntreatedKeyVals = true;
        }

        /// <summary>
        /// Fills one basket with the KeyVals lengths whose ratio to the base lies within
        /// _nMultipleNumber plus or minus the bit tolerance, and returns their sum. Only the first
        /// _nKeyValsCnt entries are read, so the count must not exceed KeyVals.Count. Example: base
        /// 100, multiple 2 and a tolerance of 0.3 accept lengths 170 to 230. The sum counts each
        /// distinct length once, not by how often it occurred.
        /// </summary>
        private float FunInlineBasket(float nBasenumber, int _nKeyValsCnt, float _nMultipleNumber, Idecod_BUSBasket _Basket)
        {
            _Basket.Idecod_BUSBasketInit();

            float nCurBaseWidth = nBasenumber;
            int nCurWidth = 0;

            // The upper bound is capped at float.MaxValue so it stays finite.
            float nMaxVal = _nMultipleNumber + IdecodChannelsSubsection_Alignment_Glitch.IdecodChannelsSubsection_Alignment_Glitch_nP_BitTolerance;//加大容错
            if (nMaxVal >= float.MaxValue)
            {
                nMaxVal = float.MaxValue;
            }

            // A tolerance larger than the multiple would give a negative lower bound, so it is
            // raised to 0.
            float nMinVal = _nMultipleNumber - IdecodChannelsSubsection_Alignment_Glitch.IdecodChannelsSubsection_Alignment_Glitch_nP_BitTolerance;
            if (nMinVal <= 0)
            {
                nMinVal = 0;
            }

            float nWidthSum = 0;
            float nRatio = 0;

            for (int k = 0; k < _nKeyValsCnt; k++)
            {
                nCurWidth = KeyVals[k].Value;
                nRatio = nCurWidth / nCurBaseWidth;

                if (nRatio >= nMinVal && nRatio <= nMaxVal)
                {
                    _Basket.PushBUSBasketVal(nCurWidth);
                    nWidthSum += nCurWidth;

                }

            }
            return nWidthSum;
        }

        /// <summary>
        /// Refines the base length from two lengths that each occurred at least twice. Within 25%
        /// of each other, the base becomes their average; with the longer near 2 to 9 times the
        /// shorter, within 0.25, the base becomes the shorter; otherwise nBaseNumber is left as it
        /// was. Examples: 100 and 110 give 105, 100 and 300 give 100, and 100 with 150 or 250
        /// changes nothing.
        /// </summary>
        private void FunInlineBasketCorrectTheRealBitWidth(KeyValuePair<int, int> KV_0, KeyValuePair<int, int> KV_1, ref float nBaseNumber)
        {
            if (KV_0.Key >= 2 && KV_1.Key >= 2)//两者都至少出现2次
            {
                float nTolerance = 0.25f;//容差
                float nDownLimit = 0;
                float nUpperLimit = 0;
                float nRatio = 0;
                bool kvIsMax = true;
                if (KV_0.Value >= KV_1.Value)
                {
                    // The ratio is always longer over shorter, so it is at least 1 and only the
                    // upper half of the 0.75 to 1.25 band can match.
                    nRatio = (float)KV_0.Value / KV_1.Value;
                    kvIsMax = true;
                }
                else
                {
                    nRatio = (float)KV_1.Value / KV_0.Value;
                    kvIsMax = false;
                }

                nDownLimit = (1 - nTolerance);
                nUpperLimit = (1 + nTolerance);

                if (nRatio >= nDownLimit && nRatio <= nUpperLimit)
                {
                    nBaseNumber = (KV_0.Value + KV_1.Value) / 2f;

                    return;
                }

                // k = 10 is not tried, so a ratio near 10 leaves the base unchanged.
                for (int k = 2; k < 10; k++)
                {
                    nDownLimit = k - nTolerance;
                    nUpperLimit = k + nTolerance;

                    if (nRatio >= nDownLimit && nRatio <= nUpperLimit)
                    {
                        // kvIsMax means KV_0 is the longer one, so either branch picks the shorter
                        // length as one bit.
                        if (kvIsMax)
                        {
                            nBaseNumber = KV_1.Value;

                            return;
                        }
                        else
                        {
                            nBaseNumber = KV_0.Value;

                            return;
                        }

                    }

                }
            }

        }

        /// <summary>
        /// Turns the raw histogram into KeyVals, estimates the bit length and sorts every kept
        /// length into baskets by multiple of it. The first estimate is the most frequent length;
        /// it is refined from the two shortest frequent lengths, then replaced by the average of
        /// Basket_1. KeyVals is appended to, so alignment clears it first, and bKeyVals is raised
        /// only when this reaches its end.
        /// </summary>
        private void FunInlineFilter(List<KeyValuePair<int, int>> _pKeyVals)
        {
            int nKeyValsCnt = _pKeyVals.Count;

            #region 过滤
            int n = 0;
            for (; n < nKeyValsCnt; n++)
            {
                KeyValuePair<int, int> KV = _pKeyVals[n];
                if (KV.Value > Idecod_LINBUS_FilterBitMinWidth)
                {
                    KeyVals.Add(new KeyValuePair<int, int>(_pKeyVals[n].Key, _pKeyVals[n].Value));
                }
            }
            nKeyValsCnt = KeyVals.Count;
            if (nKeyValsCnt <= 0)
            {
                return;
            }

            // Walking from the end keeps the indices still to visit valid while entries are
            // removed. Remove finds the pair by equality, and lengths are unique in the histogram,
            // so it removes exactly this entry.
            n = nKeyValsCnt - 1;
            while (n >= 0)
            {
                KeyValuePair<int, int> KV = KeyVals[n];
                if (KV.Key <= Idecod_LINBUS_FilterLeastAppear)
                {
                    KeyVals.Remove(KeyVals[n]);
                }
                n--;
            }

            // nKeyValsCnt is updated after filtering. Every basket call below depends on it matching
            // KeyVals.Count.
            nKeyValsCnt = KeyVals.Count;
            if (nKeyValsCnt <= 0)
            {
                return;
            }



            // Sorted by count, highest first, so KeyVals[0] is the most frequent length and
            // becomes the first bit-length estimate.
            KeyVals.Sort(delegate(KeyValuePair<int, int> x, KeyValuePair<int, int> y)
            {
                return y.Key.CompareTo(x.Key);
            });
            #endregion

            float nCurBaseWidth = 0;
            float nWidthSum = 0;

            KeyValuePair<int, int> FirstKV = KeyVals[0];
            nCurBaseWidth = FirstKV.Value;
            #region 修正

            if (KeyVals.Count >= 2)
            {
                // Only lengths seen at least three times take part; they are sorted by length,
                // shortest first, and the two shortest are compared. Example: 300 seen 50 times
                // and 100 seen 20 times start the estimate at 300, and their ratio of 3 then sets
                // it to 100.
                List<KeyValuePair<int, int>> SelectKV = new List<KeyValuePair<int, int>>();
                int k;
                for (k = 0; k < nKeyValsCnt; k++)
                {
                    KeyValuePair<int, int> CurKV = KeyVals[k];
                    if (CurKV.Key >= 3)
                    {
                        SelectKV.Add(new KeyValuePair<int, int>(KeyVals[k].Key, KeyVals[k].Value));
                    }
                }

                // 按位宽排序
                SelectKV.Sort(delegate(KeyValuePair<int, int> x, KeyValuePair<int, int> y)
                {
                    return x.Value.CompareTo(y.Value);
                });//小到大

                if (SelectKV.Count >= 2)
                {
                    // SelectKV[1] is never shorter than SelectKV[0], so the helper always takes
                    // its kvIsMax branch, and both counts are at least 3, so its count check
                    // always passes.
                    KeyValuePair<int, int> KV_0 = SelectKV[1];
                    KeyValuePair<int, int> KV_1 = SelectKV[0];

                    FunInlineBasketCorrectTheRealBitWidth(KV_0, KV_1, ref nCurBaseWidth);
                }

            }
            #endregion
            // Basket_1 collects lengths within tolerance of one estimated bit; if any, their plain
            // average becomes nBasenumber. Example: 98, 100 and 105 give 101. With Basket_1 empty,
            // nBasenumber is not set here and Basket_2 stays unfilled, while Baskets 3 to 10 are
            // still filled against the unrefined estimate.
            nWidthSum = FunInlineBasket(nCurBaseWidth, nKeyValsCnt, 1f, Idecod_LINBUSBaskets.Basket_1);
            if (Idecod_LINBUSBaskets.Basket_1.Basket.Count > 0)//有基数矫正
            {
                nCurBaseWidth = nWidthSum / Idecod_LINBUSBaskets.Basket_1.Basket.Count;//求出基数
                Idecod_LINBUSBaskets.nBasenumber = nCurBaseWidth;
                nWidthSum = FunInlineBasket(nCurBaseWidth, nKeyValsCnt, 2f, Idecod_LINBUSBaskets.Basket_2);
            }

            // Each later basket tests every kept length against its own multiple of the same base.
            nWidthSum = FunInlineBasket(nCurBaseWidth, nKeyValsCnt, 3f, Idecod_LINBUSBaskets.Basket_3);
            nWidthSum = FunInlineBasket(nCurBaseWidth, nKeyValsCnt, 4f, Idecod_LINBUSBaskets.Basket_4);
            nWidthSum = FunInlineBasket(nCurBaseWidth, nKeyValsCnt, 5f, Idecod_LINBUSBaskets.Basket_5);
            nWidthSum = FunInlineBasket(nCurBaseWidth, nKeyValsCnt, 6f, Idecod_LINBUSBaskets.Basket_6);
            nWidthSum = FunInlineBasket(nCurBaseWidth, nKeyValsCnt, 7f, Idecod_LINBUSBaskets.Basket_7);
            nWidthSum = FunInlineBasket(nCurBaseWidth, nKeyValsCnt, 8f, Idecod_LINBUSBaskets.Basket_8);
            nWidthSum = FunInlineBasket(nCurBaseWidth, nKeyValsCnt, 9f, Idecod_LINBUSBaskets.Basket_9);
            nWidthSum = FunInlineBasket(nCurBaseWidth, nKeyValsCnt, 10f, Idecod_LINBUSBaskets.Basket_10);


            /////////////Basket_X
            if (Idecod_LINBUSBaskets.Basket_1.Basket.Count > 0)
            {
                // Lengths that fell into none of the baskets go to Basket_X, and only when
                // Basket_1 is not empty.
                int nCurVal = 0;
                int nValIndex = -1;
                for (int k = 0; k < nKeyValsCnt; k++)
                {
                    nCurVal = KeyVals[k].Value;

                    nValIndex = Idecod_LINBUSBaskets.Idecod_BUSBaskets_FindVal_ToBUSBasketsBitWid(nCurVal);

                    if (-1 == nValIndex)
                    {
                        Idecod_LINBUSBaskets.Basket_X.PushBUSBasketVal(nCurVal);
                    }
                }
            }

            // Raised even when Basket_1 was empty, so amendment still runs.
            bKeyVals = true;
        }

        /// <summary>
        /// Stamps each run whose length the baskets recognise: IsFix becomes true, the returned
        /// index is stored as BitWidth, and AmendCnt is that index times nBasenumber, truncated.
        /// Example: an index of 3 with a base of 104.5 gives AmendCnt 313. Runs recognised nowhere
        /// keep their earlier IsFix, BitWidth and AmendCnt.
        /// </summary>
        private void IdecodChannelsSubsection_Amend(IdecodChannelsSubsectionPart _Spart)
        {
            int Comprs_Count = _Spart.IdecodChannelsSubsectionPart_Comprs.Count;
            bool bIdecodChannelAmend = false;
            int nRAmendCount = 0;
            int nWidthIndex = -1;
            for (int n = 0; n < Comprs_Count; n++)
            {
                nRAmendCount = _Spart.IdecodChannelsSubsectionPart_Comprs[n].count;

                nWidthIndex = Idecod_LINBUSBaskets.Idecod_BUSBaskets_FindVal_ToBUSBasketsBitWid(nRAmendCount);
                // -1 from the first lookup triggers a second one through the _X variant, which is
                // also given nBasenumber.
                if (-1 == nWidthIndex)
                {
                    nWidthIndex = Idecod_LINBUSBaskets.Idecod_BUSBaskets_FindVal_ToBUSBasketsBitWid_X(nRAmendCount, Idecod_LINBUSBaskets.nBasenumber);
                }
                if (-1 != nWidthIndex)
                {
                    _Spart.IdecodChannelsSubsectionPart_Comprs[n].IsFix = true;
                    _Spart.IdecodChannelsSubsectionPart_Comprs[n].AmendCnt = (int)(nWidthIndex * Idecod_LINBUSBaskets.nBasenumber);
                    _Spart.IdecodChannelsSubsectionPart_Comprs[n].BitWidth = nWidthIndex;
                    if (false == bIdecodChannelAmend)
                    {
                        bIdecodChannelAmend = true;//这里代表下面的修正有效
                    }
                }
            }

            // This method only ever sets the part's flag to true, so a part where no run matched
            // keeps whatever value the flag had before, and _ExecuteDecod decodes a part only when
            // it is set.
            if (bIdecodChannelAmend)
            {
                _Spart.bIdecodChannelAmend = bIdecodChannelAmend;
            }

        }

        /// <summary>
        /// 对齐是否出队，故障情况
        /// </summary>
        /// <param name="_Spart"></param>
        public override void IdecodChannelsSubsection_Alignment(IdecodChannelsSubsectionPart _Spart)
        {
            // Runs the alignment stages for one part in order: histogram, filtering with
            // bit-length estimation, then amendment. Each stage runs only when the one before
            // raised its flag, so empty input, or no length above the minimum width, leaves every
            // run unamended. The histogram is cleared first, so it reflects only this part's runs.
            Idecod_LINBUSBaskets.Idecod_BUSBasketInit();

            bUntreatedKeyVals = false;
            UntreatedKeyVals.Clear();
            if (_Spart.IdecodChannelsSubsectionPart_Comprs.Count <= 0)
            {
                return;
            }

            FunInlineBitWidth(_Spart.IdecodChannelsSubsectionPart_Comprs);

            if (!bUntreatedKeyVals)
            {
                return;
            }

            // KeyVals is cleared here because FunInlineFilter appends to it.
            bKeyVals = false;
            KeyVals.Clear();
            FunInlineFilter(UntreatedKeyVals);

            if (!bKeyVals)
            {
                return;
            }

            IdecodChannelsSubsection_Amend(_Spart);
        }

        #endregion

        #region 屏幕映射

        /// <summary>
        /// Maps a sample span to pixel positions relative to bufferStart, scaled by screen_1Px, and
        /// sets sIsScreenPx when any part of it is visible. Example: a buffer of 1000 to 2000 and a
        /// scale of 0.5 map 1200..1400 to 100..200, 900..1100 to 0..50, 1900..2100 to 450..500 and
        /// 800..2200 to 0..500.
        /// </summary>
        private void Idecod_LINBUS_ChannelToScreenPixelAgreement_Unit(int n_s, int n_d, ref float nXpx_s, ref float nXpx_e, ref bool sIsScreenPx)
        {
            int cn_s;
            int cn_d;
            int offset;
            ///字段缓冲区域外
            if (n_s >= IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart && n_d <= IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd)
            {
                cn_s = n_s;
                cn_d = n_d;
                //////////////////////////////////////////////
                offset = cn_s - IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart;
                nXpx_s = offset * IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px;
                //////////////////////////////////////////////
                offset = cn_d - IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart;
                nXpx_e = offset * IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px;

                sIsScreenPx = true;
                return;
            }

            if (n_s < IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart && n_d >= IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart && n_d <= IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd)//缓冲区域里左
            {
                cn_s = 0;
                cn_d = n_d;
                //////////////////////////////////////////////
                nXpx_s = 0;
                //////////////////////////////////////////////
                offset = cn_d - IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart;
                nXpx_e = offset * IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px;
                sIsScreenPx = true;
                return;
            }

            // The field runs past the end of the buffer, so the end is clamped to bufferEnd and
            // the start to bufferStart.
            if (n_s <= IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd && n_d > IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd)//缓冲区域里右
            {
                cn_s = Math.Max(n_s, IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart);
                cn_d = IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferEnd;
                //////////////////////////////////////////////
                offset = cn_s - IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart;
                nXpx_s = offset * IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px;
                //////////////////////////////////////////////
                offset = cn_d - IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_bufferStart;
                nXpx_e = offset * IdecodChannelsSubsectionToScreenPixel.IdecodChannelsSubsectionToScreenPixel__nXpx_screen_1Px;
                sIsScreenPx = true;
                return;
            }

            // A span entirely outside the buffer resets its outputs only when the flag was set; if
            // it was already clear, the earlier positions are left as they were.
            if (sIsScreenPx)
            {
                sIsScreenPx = false;
                nXpx_s = 0;
                nXpx_e = 0;
            }
        }

        /// <summary>
        /// Walks every LIN result, every frame in it and every data field, passing each recorded
        /// span to the unit helper, which writes that span's pixel positions and flag through ref.
        /// The stop ends halved by Solve are mapped as halved.
        /// </summary>
        private void Idecod_LINBUS_ChannelToScreenPixelAgreement()
        {
            int cnt = IdecodChannelsUnion.UnionGlobleIdecodBusResult.LIN_Result.Count;
            if (cnt <= 0)
            {
                return;
            }
            for (int k = 0; k < cnt; k++)
            {
                for (int rcnt = 0; rcnt < IdecodChannelsUnion.UnionGlobleIdecodBusResult.LIN_Result[k].Ilin_Result.Count; rcnt++)
                {
                    LIN_RESULT_DETAILED detail = IdecodChannelsUnion.UnionGlobleIdecodBusResult.LIN_Result[k].Ilin_Result[rcnt];
                    /////////break_Field_
                    Idecod_LINBUS_ChannelToScreenPixelAgreement_Unit(detail.break_Field_s, detail.break_Field_e, ref detail.break_Field_nXpx_s, ref detail.break_Field_nXpx_e, ref detail.break_Field_IsScreenPx);
                    /////////break_Delimiter_
                    Idecod_LINBUS_ChannelToScreenPixelAgreement_Unit(detail.break_Delimiter_s, detail.break_Delimiter_e, ref detail.break_Delimiter_nXpx_s, ref detail.break_Delimiter_nXpx_e, ref detail.break_Delimiter_IsScreenPx);
                    /////////SyncByteField_
                    Idecod_LINBUS_ChannelToScreenPixelAgreement_Unit(detail.SyncByteField_s, detail.SyncByteField_s_e, ref detail.SyncByteField_nXpx_s, ref detail.SyncByteField_nXpx_e, ref detail.SyncByteField_IsScreenPx);
                    /////////SyncByteField_Stop_
                    Idecod_LINBUS_ChannelToScreenPixelAgreement_Unit(detail.SyncByteField_Stop_s, detail.SyncByteField_Stop_e, ref detail.SyncByteField_Stop_nXpx_s, ref detail.SyncByteField_Stop_nXpx_e, ref detail.SyncByteField_Stop_IsScreenPx);

                    /////////InterByteSpace1_
                    Idecod_LINBUS_ChannelToScreenPixelAgreement_Unit(detail.InterByteSpace1_s, detail.InterByteSpace1_e, ref detail.InterByteSpace1_nXpx_s, ref detail.InterByteSpace1_nXpx_e, ref detail.InterByteSpace1_IsScreenPx);
                    /////////FrameId_Start_
                    Idecod_LINBUS_ChannelToScreenPixelAgreement_Unit(detail.FrameId_Start_s, detail.FrameId_Start_e, ref detail.FrameId_Start_nXpx_s, ref detail.FrameId_Start_nXpx_e, ref detail.FrameId_Start_IsScreenPx);

                    /////////FrameId_
                    Idecod_LINBUS_ChannelToScreenPixelAgreement_Unit(detail.FrameId_s, detail.FrameId_e, ref detail.FrameId_nXpx_s, ref detail.FrameId_nXpx_e, ref detail.FrameId_IsScreenPx);
                    /////////FrameId_P0_
                    Idecod_LINBUS_ChannelToScreenPixelAgreement_Unit(detail.FrameId_P0_s, detail.FrameId_P0_e, ref detail.FrameId_P0_nXpx_s, ref detail.FrameId_P0_nXpx_e, ref detail.FrameId_P0_IsScreenPx);
                    /////////FrameId_P1_
                    Idecod_LINBUS_ChannelToScreenPixelAgreement_Unit(detail.FrameId_P1_s, detail.FrameId_P1_e, ref detail.FrameId_P1_nXpx_s, ref detail.FrameId_P1_nXpx_e, ref detail.FrameId_P1_IsScreenPx);
                    /////////FrameId_Stop_
                    Idecod_LINBUS_ChannelToScreenPixelAgreement_Unit(detail.FrameId_Stop_s, detail.FrameId_Stop_e, ref detail.FrameId_Stop_nXpx_s, ref detail.FrameId_Stop_nXpx_e, ref detail.FrameId_Stop_IsScreenPx);
                    ///////DataFields

                    for (int nDataFields = 0; nDataFields < detail.DataFields.Count; nDataFields++)
                    {
                        LIN_RESULT_DETAILED_DATAFIELD DataField = detail.DataFields[nDataFields];
                        //////InterByteSpace_Data_
                        Idecod_LINBUS_ChannelToScreenPixelAgreement_Unit(DataField.InterByteSpace_Data_s, DataField.InterByteSpace_Data_e, ref DataField.InterByteSpace_Data_nXpx_s, ref DataField.InterByteSpace_Data_nXpx_e, ref DataField.InterByteSpace_Data_IsScreenPx);
                        //////DataField_s_
                        Idecod_LINBUS_ChannelToScreenPixelAgreement_Unit(DataField.DataField_s_s, DataField.DataField_s_e, ref DataField.DataField_s_nXpx_s, ref DataField.DataField_s_nXpx_e, ref DataField.DataField_s_IsScreenPx);
                        //////DataField_Data_
                        Idecod_LINBUS_ChannelToScreenPixelAgreement_Unit(DataField.DataField_Data_s, DataField.DataField_Data_e, ref DataField.DataField_Data_nXpx_s, ref DataField.DataField_Data_nXpx_e, ref DataField.DataField_Data_IsScreenPx);
                        //////DataField_Data_Stop_
                        Idecod_LINBUS_ChannelToScreenPixelAgreement_Unit(DataField.DataField_Data_Stop_s, DataField.DataField_Data_Stop_e, ref DataField.DataField_Data_Stop_nXpx_s, ref DataField.DataField_Data_Stop_nXpx_e, ref DataField.DataField_Data_Stop_IsScreenPx);

                    }
                }
            }

        }

        /// <summary>
        /// Does nothing unless IdecodChannelsSubsectionToScreenPixelRect returns true for _nStart
        /// and _nSize and the bus result exists; otherwise it maps every LIN span through the
        /// helpers above.
        /// </summary>
        public override void IdecodChannelsSubsectionToScreenPixelAgreement(int _nStart, int _nSize)
        {
            if (!IdecodChannelsSubsectionToScreenPixelRect(_nStart, _nSize))
            {
                return;
            }

            if (IdecodChannelsUnionGlobleIdecodBusResultIsNull())
            {
                return;
            }


            Idecod_LINBUS_ChannelToScreenPixelAgreement();

        }

        #endregion
    }




}
