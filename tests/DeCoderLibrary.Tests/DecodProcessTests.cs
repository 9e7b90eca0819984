/*
 * Checks Decod_process end to end on Decodrsd sample lists. Each test fills pDcompress fields with
 * 0/1 samples at 10 per bit and creates a process bound to that Decodrsd. It then applies
 * name/value settings, runs _ExecuteDecoding, and reads decod.m_Result or the compressed runs. The
 * process must be given its Decodrsd before settings are applied. CAN captures go on two probes:
 * pDcompress01 gets the inverted level and pDcompress11 the level itself. LIN uses pDcompress01
 * alone.
 */
using System.Collections.Generic;
using Xunit;

namespace DeCoderLibrary.Tests
{
    // Decod_process as a caller uses it: a Decodrsd context, _setParams, _ExecuteDecoding, RESULT.
    public class DecodProcessTests
    {
        /// <summary>
        /// Both probes come from one sample list, so they always have equal length.
        /// </summary>
        private static void SetCan(Decodrsd decod, List<int> bits)
        {
            List<byte> level = Captures.Samples(bits, 10);
            decod.pDcompress01.ToDigitals = Captures.Invert(level);
            decod.pDcompress11.ToDigitals = level;
        }

        private static Decod_process Process(Decodrsd decod, dpubGloble.DecodingMode mode, params object[] nameValues)
        {
            Decod_process process = new Decod_process();
            process._setpDecod(decod);
            // nameValues alternates an IdecodParamName with its value. The boxed enum unboxes to
            // int, and an odd count makes the last pair index past the end.
            for (int k = 0; k < nameValues.Length; k += 2)
            {
                process._setParams(mode, (int)nameValues[k], nameValues[k + 1]);
            }
            return process;
        }

        [Fact]
        public void CanModeDecodesBothFrames()
        {
            Decodrsd decod = new Decodrsd();
            SetCan(decod, Captures.CanBus(Captures.CanFrame(0x123, new[] { 0x11, 0x22 }), Captures.CanFrame(0x7FF, new[] { 0xA5 })));
            Decod_process process = Process(decod, dpubGloble.DecodingMode.CAN,
                IdecodParamName.CAN_LinkMode_d, 2, IdecodParamName.CAN_DataType_DataFrame, 1);

            process._ExecuteDecoding(dpubGloble.DecodingMode.CAN);

            // DataType_DataFrame 1 keeps remote frames out. Both frames land in can_result_1 in
            // capture order, and can_result_2 stays empty.
            Assert.Equal(2, decod.m_Result.can_result_1.Count);
            Assert.Equal(0x123, decod.m_Result.can_result_1[0].identify_val);
            Assert.Equal(new List<int> { 0x11, 0x22 }, decod.m_Result.can_result_1[0].data_val);
            Assert.Equal(0x7FF, decod.m_Result.can_result_1[1].identify_val);
            Assert.Empty(decod.m_Result.can_result_2);
        }

        [Fact]
        public void CanPretreatmentAlignsRunsASampleShortToWholeBits()
        {
            List<int> bits = Captures.CanBus(Captures.CanFrame(0x123, new[] { 0x11, 0x22 }));
            List<byte> level = Captures.Samples(bits, 10);
            // Concatenating 0/1 bytes gives a "0"/"1" string whose indices match the samples. A
            // run of exactly 3 dominant bits therefore shows as 30 zeros between ones.
            string text = string.Concat(level);
            // One sample off a dominant run of 3 bits, then off one of 1 bit.
            level.RemoveAt(text.IndexOf("1" + new string('0', 30) + "1") + 1);
            // text still has the indices from before the first removal. If the 1-bit run lies
            // after the 3-bit run, the +1 lands on its second zero instead of its first, which is
            // still inside the run.
            level.RemoveAt(text.IndexOf("1" + new string('0', 10) + "1") + 1);
            // Sample 50 lies in the 200-sample idle before SOF, so this makes a one-sample
            // dominant run.
            level[50] = 0;
            Decodrsd decod = new Decodrsd();
            decod.m_Param.nP_ThresholdNum = 2;
            decod.pDcompress01.ToDigitals = Captures.Invert(level);
            decod.pDcompress11.ToDigitals = level;
            Decod_process process = Process(decod, dpubGloble.DecodingMode.CAN,
                IdecodParamName.CAN_LinkMode_d, 2, IdecodParamName.CAN_DataType_DataFrame, 1);

            process._ExecuteDecoding(dpubGloble.DecodingMode.CAN);

            List<dpubDATACOMPRESS> runs = decod.pDcompress01.DcompressMQ;
            // Runs are read on the inverted probe. Counts 9 and 29 are the shortened runs, and 20
            // is an untouched 2-bit run. The test expects each to be rounded to its whole width:
            // AmendCnt 10, 30 and 20, with BitWidth 1, 3 and 2.
            dpubDATACOMPRESS one = runs.Find(r => r.count == 9), three = runs.Find(r => r.count == 29), two = runs.Find(r => r.count == 20);
            Assert.Equal(new[] { 10, 1, 30, 3, 20, 2 }, new[] { one.AmendCnt, one.BitWidth, three.AmendCnt, three.BitWidth, two.AmendCnt, two.BitWidth });
            // A one-sample run ends where it starts.
            Assert.Equal(50, runs.Find(r => r.count == 1).dis_e);
            // Despite the shortened runs, the single data frame still decodes.
            Assert.Equal(new List<int> { 0x11, 0x22 }, Assert.Single(decod.m_Result.can_result_1).data_val);
        }

        [Fact]
        public void SettingsGivenAsTextBeforeTheFirstRunTakeEffect()
        {
            Decodrsd decod = new Decodrsd();
            SetCan(decod, Captures.CanBus(Captures.CanFrame(0x2A5, new int[0], true, 3)));
            // Values given as text, "2" and "true", are accepted like numbers and bools.
            Decod_process process = Process(decod, dpubGloble.DecodingMode.CAN,
                IdecodParamName.CAN_LinkMode_d, "2", IdecodParamName.CAN_DataType_RemoteFrame, "true");

            process._ExecuteDecoding(dpubGloble.DecodingMode.CAN);
            Assert.Equal(0x2A5, Assert.Single(decod.m_Result.can_result_2).identify_val);

            // A later setting changes the next run. With remote frames off, can_result_2 comes
            // back empty instead of keeping the earlier frame.
            process._setParams(dpubGloble.DecodingMode.CAN, (int)IdecodParamName.CAN_DataType_RemoteFrame, false);
            process._ExecuteDecoding(dpubGloble.DecodingMode.CAN);
            Assert.Empty(decod.m_Result.can_result_2);
        }

        [Fact]
        public void SecondRunLeavesNoFrameOfTheFirst()
        {
            Decodrsd decod = new Decodrsd();
            SetCan(decod, Captures.CanBus(Captures.CanFrame(0x123, new[] { 0x11 })));
            Decod_process process = Process(decod, dpubGloble.DecodingMode.CAN,
                IdecodParamName.CAN_LinkMode_d, 2, IdecodParamName.CAN_DataType_DataFrame, 1);
            process._ExecuteDecoding(dpubGloble.DecodingMode.CAN);

            // New samples replace the probe lists on the same Decodrsd, and the process runs again
            // without new settings.
            SetCan(decod, Captures.CanBus(Captures.CanFrame(0x456, new[] { 0x22 })));
            process._ExecuteDecoding(dpubGloble.DecodingMode.CAN);

            // Only the second frame remains, so each run replaces the previous results.
            Assert.Equal(0x456, Assert.Single(decod.m_Result.can_result_1).identify_val);
        }

        [Fact]
        public void LinModeDecodesBothFrames()
        {
            List<int> bits = Captures.Repeat(1, 10);
            bits.AddRange(Captures.LinFrame(0x12, new[] { 0x01, 0xC3 }));
            bits.AddRange(Captures.Repeat(1, 15));
            bits.AddRange(Captures.LinFrame(0x3C, new[] { 0x80 }));
            bits.AddRange(Captures.Repeat(1, 15));
            Decodrsd decod = new Decodrsd();
            // LIN needs only one probe, and it runs here with no settings at all.
            decod.pDcompress01.ToDigitals = Captures.Samples(bits, 10);

            Process(decod, dpubGloble.DecodingMode.LIN)._ExecuteDecoding(dpubGloble.DecodingMode.LIN);

            // Both frames come back under one LIN_RESULT for chA, in capture order.
            LIN_RESULT line = Assert.Single(decod.m_Result.lin_result_1);
            Assert.Equal(IdecodChannelName.chA, line.IdecodChannelsNoodle_Name);
            Assert.Equal(new[] { 0x12, 0x3C }, line.Ilin_Result.ConvertAll(f => f.FrameId_Data));
            Assert.Equal(new[] { 0x01, 0xC3 }, line.Ilin_Result[0].DataFields.ConvertAll(d => d.DataField_Data));
        }
    }
}
