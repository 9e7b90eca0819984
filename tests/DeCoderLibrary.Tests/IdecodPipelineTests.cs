/*
 * Tests the Idecod bus pipeline on analog captures. Run clears the static channel list and adds
 * one analog channel per line. It then calls digitization, union setup, subsection, screen
 * mapping, glitch alignment, decoding and result-to-pixel mapping in a fixed order, writing frames
 * into a fresh Idecod_BUSRESULT. The tests check the decoded frames, the pixel fields of runs and
 * frames, the rejection of bad input and the glitch list. They read the static subsection and
 * glitch stores that the pipeline leaves behind.
 */
using System.Collections.Generic;
using Xunit;

// The pipeline keeps its channels, parts and result store in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DeCoderLibrary.Tests
{
    // Drives the Idecod pipeline in the order of Idecod_Function, as a host program does.
    public class IdecodPipelineTests
    {
        /// <summary>
        /// SdLine is the number of lines the tests pass, 1 or 2. Both link modes get the same
        /// value, and in these tests DataType 1 selects data frames and 2 selects remote frames.
        /// </summary>
        private static IdecodParams CanParams(byte sdLine, byte linkMode, byte dataType)
        {
            IdecodParams p = new IdecodParams();
            p.IdecodParams_dMode = IdecodingMode.CAN;
            p.IdecodParams_CANParam.SdLine = sdLine;
            p.IdecodParams_CANParam.LinkMode_s = linkMode;
            p.IdecodParams_CANParam.LinkMode_d = linkMode;
            p.IdecodParams_CANParam.DataType = dataType;
            return p;
        }

        private static Idecod_BUSRESULT Run(Idecod_Process bus, IdecodParams p, bool glitch, params List<byte>[] lines)
        {
            // The channel list is static, so it must be cleared, or channels from an earlier run
            // would be decoded too.
            IdecodUSBInterChannels.IdecodUSBInter_Channels.Clear();
            for (int k = 0; k < lines.Length; k++)
            {
                IdecodChannel channel = new IdecodChannel();
                // Lines get names numbered from 1 in argument order, and the tests read results
                // for chA as the first line.
                channel.IdecodChannelAddDatas(IdecodChannelType.Analog, (IdecodChannelName)(k + 1), lines[k]);
                bus.IdecodUSBInterChannelsAdd(channel);
            }
            Idecod_BUSRESULT result = new Idecod_BUSRESULT();
            // Digitization needs the params before any other step. Union, subsection and the first
            // mapping follow it.
            bus.IdecodChannelsToDigitalExecute(p);
            bus.IdecodChannelsUnionSetIdecodParams(p);
            bus.IdecodChannelsUnionSetIdecodBusResult(result);
            bus.IdeodChannelsUnionAction();
            bus.IdecodChannelsSubsectionAction();
            // The window starts at sample 100 and is 400 samples wide, so it covers 100..500.
            bus.IdecodChannelsSubToScreenPixel(100, 400);
            // With glitch on, the glitch test expects no run of 3 samples or fewer to remain
            // afterwards.
            bus.IdecodChannelsSubsectionAlignmentGlitchAction(glitch, 3, 0.05f, p);
            if (bus is Idecod_CANBUS)
            {
                ((Idecod_CANBUS)bus)._ExecuteDecod();
            }
            else
            {
                ((Idecod_LINBUS)bus)._ExecuteDecod(new List<IdecodChannelName> { IdecodChannelName.chA });
            }
            // Frame fields get their pixel positions from this second mapping, which comes after
            // decoding. The mapping test reads them.
            bus.IdecodChannelsSubsectionToScreenPixelAgreement(100, 400);
            return result;
        }

        private static List<byte>[] CanLines(List<int> bits)
        {
            List<byte> level = Captures.Samples(bits, 10);
            // Both analog lines idle near 128. On each dominant bit the inverted line rises to 180
            // and the other falls to 76, with the ripple Analog adds.
            return new[] { Captures.Analog(Captures.Invert(level), 128, 180), Captures.Analog(level, 76, 128) };
        }

        [Fact]
        public void CanDataFrameDecodesFromTwoAnalogLines()
        {
            Idecod_BUSRESULT result = Run(new Idecod_CANBUS(), CanParams(2, 2, 1), false,
                CanLines(Captures.CanBus(Captures.CanFrame(0x123, new[] { 0x11, 0x22 }))));

            CAN_RESULT_1 frame = Assert.Single(Assert.Single(result.CAN_Result).CAN_Result_1);
            Assert.Equal(0x123, frame.identify_val);
            Assert.Equal(2, frame.std_dlc_val);
            Assert.Equal(new List<int> { 0x11, 0x22 }, frame.data_val);
            // 20 idle bits at 10 samples a bit put SOF at sample 200.
            Assert.Equal(200, frame.s_start);

            // An extended frame, then one whose EOF a dominant run cuts short.
            List<int> cut = Captures.CanFrame(0x1ABCDE01, new[] { 0x44 }, ext: true, eof: 2);
            // Three dominant bits right after two EOF bits cut this frame short, and only the
            // first extended frame is expected to decode.
            cut.AddRange(Captures.Repeat(0, 3));
            result = Run(new Idecod_CANBUS(), CanParams(2, 2, 1), false,
                CanLines(Captures.CanBus(Captures.CanFrame(0x12345678, new[] { 0x11, 0x22 }, ext: true), cut)));
            frame = Assert.Single(Assert.Single(result.CAN_Result).CAN_Result_1);
            Assert.Equal(2, frame.standard_Or_extension);
            // identify_val holds the top 11 identifier bits, and ext_id_entify_val holds the low
            // 18.
            Assert.Equal(0x12345678 >> 18, frame.identify_val);
            Assert.Equal(0x12345678 & 0x3FFFF, frame.ext_id_entify_val);
            Assert.Equal(new List<int> { 0x11, 0x22 }, frame.data_val);
        }

        [Fact]
        public void MappingMarksRunsAndFieldsInsideTheWindow()
        {
            Idecod_CANBUS bus = new Idecod_CANBUS();
            Idecod_BUSRESULT result = Run(bus, CanParams(2, 2, 1), false,
                CanLines(Captures.CanBus(Captures.CanFrame(0x123, new[] { 0x11, 0x22 }))));

            // window 100..500 on 500 px: 1.25 px a sample
            CAN_RESULT_1 frame = result.CAN_Result[0].CAN_Result_1[0];
            Assert.True(frame.s_IsScreenPx);
            // With s_start at 200 this is (200 - 100) * 1.25 = 125.
            Assert.Equal((frame.s_start - 100) * 1.25f, frame.s_nXpx_s);
            Assert.Equal((frame.identify_end - 100) * 1.25f, frame.identify_nXpx_e);
            // EOF lies past sample 500, outside the window, so it gets no screen position.
            Assert.True(frame.eof_start > 500);
            Assert.False(frame.eof_IsScreenPx);
            foreach (IdecodChannelsSubsectionCompr run in IdecodChannelsSubsection.IdecodChannelsSubsection_Parts[0].IdecodChannelsSubsectionPart_Comprs)
            {
                bool inside = run.dis_s >= 100 && run.dis_e <= 500;
                if (inside) Assert.Equal((run.dis_s - 100) * 1.25f, run.nXpx_s);
                // IsScreenPx is set for any run that overlaps the window, whether or not it lies
                // fully inside. Only runs fully inside are checked for their start position.
                Assert.Equal(inside || (run.dis_s <= 500 && run.dis_e >= 100), run.IsScreenPx);
            }

            // A window that ends where a run ends that began before it: the run fills the width.
            IdecodChannelsSubsectionCompr span = IdecodChannelsSubsection.IdecodChannelsSubsection_Parts[0].IdecodChannelsSubsectionPart_Comprs[5];
            // The window starts one sample after the run's start and is wide enough to reach its
            // end. A run at 300..400 gives a window at 301 with width 99, ending at 400.
            bus.IdecodChannelsSubToScreenPixel(span.dis_s + 1, span.dis_e - span.dis_s - 1);
            Assert.True(span.IsScreenPx);
            Assert.Equal(new[] { 0f, 500f }, new[] { span.nXpx_s, span.nXpx_e });
        }

        [Fact]
        public void CanRemoteFrameLandsInResult2()
        {
            // DataType 2 sends remote frames to CAN_Result_2 and leaves CAN_Result_1 empty.
            Idecod_BUSRESULT result = Run(new Idecod_CANBUS(), CanParams(2, 2, 2), false,
                CanLines(Captures.CanBus(Captures.CanFrame(0x2A5, new int[0], true, 3))));

            CAN_RESULT can = Assert.Single(result.CAN_Result);
            Assert.Empty(can.CAN_Result_1);
            CAN_RESULT_2 frame = Assert.Single(can.CAN_Result_2);
            Assert.Equal(0x2A5, frame.identify_val);
            Assert.Equal(3, frame.std_dlc_val);
            Assert.Equal(1, frame.std_rtr_val);

            // This is an extended remote frame with DLC 2 and no data.
            result = Run(new Idecod_CANBUS(), CanParams(2, 2, 2), false,
                CanLines(Captures.CanBus(Captures.CanFrame(0x0ABCDEF1, new int[0], true, 2, true))));
            frame = Assert.Single(Assert.Single(result.CAN_Result).CAN_Result_2);
            Assert.Equal(0x0ABCDEF1 >> 18, frame.identify_val);
            Assert.Equal(0x0ABCDEF1 & 0x3FFFF, frame.ext_id_entify_val);
            Assert.Equal(1, frame.ext_rtr_val);
        }

        [Fact]
        public void CanSingleLineDecodesFromChA()
        {
            Idecod_CANBUS bus = new Idecod_CANBUS();
            IdecodParams p = CanParams(1, 2, 1);
            // Only the inverted, rising line is passed, with SdLine set to 1.
            Idecod_BUSRESULT result = Run(bus, p, false,
                CanLines(Captures.CanBus(Captures.CanFrame(0x7FF, new[] { 0xA5 })))[0]);

            CAN_RESULT_1 frame = Assert.Single(Assert.Single(result.CAN_Result).CAN_Result_1);
            Assert.Equal(0x7FF, frame.identify_val);
            Assert.Equal(new List<int> { 0xA5 }, frame.data_val);

            // Switched to two lines without a new union pass: there is no union part to decode.
            p.IdecodParams_CANParam.SdLine = 2;
            // The earlier frame is gone as well, so _ExecuteDecod empties the result before it
            // finds no two-line part to decode.
            bus._ExecuteDecod();
            Assert.Empty(result.CAN_Result);
        }

        [Fact]
        public void CanNeedsBothLinesOfEqualLength()
        {
            List<byte>[] lines = CanLines(Captures.CanBus(Captures.CanFrame(0x123, new[] { 0x11 })));
            // One line with SdLine 2 yields nothing.
            Assert.Empty(Run(new Idecod_CANBUS(), CanParams(2, 2, 1), false, lines[0]).CAN_Result);

            // Lines that differ in length by one sample give no result either.
            lines[1].RemoveAt(0);
            Assert.Empty(Run(new Idecod_CANBUS(), CanParams(2, 2, 1), false, lines).CAN_Result);
        }

        [Fact]
        public void RippleOnlyCaptureYieldsNoFrame()
        {
            // This is a constant level of 120 with only the 0..2 ripple.
            List<byte> flat = Captures.Analog(Captures.Samples(Captures.Repeat(0, 300), 10), 120, 120);
            IdecodChannel channel = new IdecodChannel();
            channel.IdecodChannelAddDatas(IdecodChannelType.Analog, IdecodChannelName.chA, flat);
            Assert.True(channel.IdecodChannelsRipple());

            // Neither bus finds a frame in it, and LIN runs here with default params.
            Assert.Empty(Run(new Idecod_CANBUS(), CanParams(2, 2, 1), false, flat, flat).CAN_Result);
            Assert.Empty(Run(new Idecod_LINBUS(), new IdecodParams(), false, flat).LIN_Result);

            // Without a result store, decoding returns with nothing to clear.
            Idecod_LINBUS lin = new Idecod_LINBUS();
            lin.IdecodChannelsUnionSetIdecodBusResult(null);
            // The test passes only if neither call throws.
            lin._ExecuteDecod(new List<IdecodChannelName> { IdecodChannelName.chA });
            new Idecod_CANBUS()._ExecuteDecod();
        }

        private static List<byte> LinCapture()
        {
            List<int> bits = Captures.Repeat(1, 10);
            bits.AddRange(Captures.LinFrame(0x12, new[] { 0x01, 0xC3 }));
            bits.AddRange(Captures.Repeat(1, 15));
            // The second frame puts one idle bit after each data byte.
            bits.AddRange(Captures.LinFrame(0x3C, new[] { 0x80, 0x7E, 0x00 }, 1));
            bits.AddRange(Captures.Repeat(1, 15));
            return Captures.Analog(Captures.Samples(bits, 10), 20, 220);
        }

        [Fact]
        public void LinFramesDecodeWithAndWithoutInterByteSpaces()
        {
            IdecodParams p = new IdecodParams();
            p.IdecodParams_dMode = IdecodingMode.LIN;

            Idecod_BUSRESULT result = Run(new Idecod_LINBUS(), p, false, LinCapture());

            List<LIN_RESULT_DETAILED> frames = Assert.Single(result.LIN_Result).Ilin_Result;
            Assert.Equal(2, frames.Count);
            Assert.Equal(0x12, frames[0].FrameId_Data);
            Assert.Equal(new[] { 0x01, 0xC3 }, frames[0].DataFields.ConvertAll(d => d.DataField_Data));
            Assert.Equal(0x3C, frames[1].FrameId_Data);
            Assert.Equal(new[] { 0x80, 0x7E, 0x00 }, frames[1].DataFields.ConvertAll(d => d.DataField_Data));

            // A full-scale swing, 0 to 255, is a signal and not ripple.
            List<byte> full = LinCapture().ConvertAll(s => (byte)(s > 120 ? 255 : 0));
            Assert.Equal(2, Assert.Single(Run(new Idecod_LINBUS(), p, false, full).LIN_Result).Ilin_Result.Count);
        }
    
        [Fact]
        public void GlitchesLeaveThePartsAndAreKept()
        {
            List<byte> capture = LinCapture();
            // Samples 40 and 41 lie in the first 100 idle-high samples, which gives a two-sample
            // dip. Sample 700 lies in the 15 idle bits after the first frame, which span samples
            // 640..789.
            capture[40] = capture[41] = 20;
            capture[700] = 20;
            IdecodParams p = new IdecodParams();
            p.IdecodParams_dMode = IdecodingMode.LIN;
            Idecod_LINBUS bus = new Idecod_LINBUS();

            Idecod_BUSRESULT result = Run(bus, p, true, capture);

            // Glitch lists are looked up by channel. chA is the only channel here, and a channel
            // without a list returns -1.
            int index = bus.IdecodChannelsSubsection_Alignment_GlitchsGetGlitch(IdecodChannelName.chA);
            List<IdecodChannelsSubsection_GlitchClass> glitches = IdecodChannelsSubsection_Alignment_Glitch.IdecodChannelsSubsection_Glitchs[index].Glitchs;
            Assert.Equal(2, glitches.Count);
            Assert.Equal(new[] { 40, 41, 2, 700, 700, 1 }, new[] { glitches[0].dis_s, glitches[0].dis_e, glitches[0].count, glitches[1].dis_s, glitches[1].dis_e, glitches[1].count });
            // With glitch removal on, both dips are gone from the runs, but the two frames still
            // decode.
            Assert.DoesNotContain(IdecodChannelsSubsection.IdecodChannelsSubsection_Parts[0].IdecodChannelsSubsectionPart_Comprs, run => run.count <= 3);
            Assert.Equal(2, result.LIN_Result[0].Ilin_Result.Count);
            Assert.Equal(-1, bus.IdecodChannelsSubsection_Alignment_GlitchsGetGlitch(IdecodChannelName.chB));
        }
    }
}
