using System.Collections.Generic;
using Xunit;

namespace DeCoderLibrary.Tests
{
    // Drives the Idecod pipeline in the order of Idecod_Function, as a host program does.
    public class IdecodPipelineTests
    {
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
            IdecodUSBInterChannels.IdecodUSBInter_Channels.Clear();
            for (int k = 0; k < lines.Length; k++)
            {
                IdecodChannel channel = new IdecodChannel();
                channel.IdecodChannelAddDatas(IdecodChannelType.Analog, (IdecodChannelName)(k + 1), lines[k]);
                bus.IdecodUSBInterChannelsAdd(channel);
            }
            Idecod_BUSRESULT result = new Idecod_BUSRESULT();
            bus.IdecodChannelsToDigitalExecute(p);
            bus.IdecodChannelsUnionSetIdecodParams(p);
            bus.IdecodChannelsUnionSetIdecodBusResult(result);
            bus.IdeodChannelsUnionAction();
            bus.IdecodChannelsSubsectionAction();
            bus.IdecodChannelsSubToScreenPixel(100, 1000);
            bus.IdecodChannelsSubsectionAlignmentGlitchAction(glitch, 3, 0.05f, p);
            if (bus is Idecod_CANBUS)
            {
                ((Idecod_CANBUS)bus)._ExecuteDecod();
            }
            else
            {
                ((Idecod_LINBUS)bus)._ExecuteDecod(new List<IdecodChannelName> { IdecodChannelName.chA });
            }
            bus.IdecodChannelsSubsectionToScreenPixelAgreement(100, 1000);
            return result;
        }

        private static List<int> CanCapture(List<int> frame)
        {
            List<int> bits = Captures.Repeat(1, 20);
            bits.AddRange(frame);
            bits.AddRange(Captures.Repeat(1, 20));
            return bits;
        }

        private static List<byte>[] CanLines(List<int> bits)
        {
            List<byte> level = Captures.Samples(bits, 10);
            return new[] { Captures.Analog(Captures.Invert(level), 128, 180), Captures.Analog(level, 76, 128) };
        }

        [Fact]
        public void CanDataFrameDecodesFromTwoAnalogLines()
        {
            Idecod_BUSRESULT result = Run(new Idecod_CANBUS(), CanParams(2, 2, 1), false,
                CanLines(CanCapture(Captures.CanFrame(0x123, new[] { 0x11, 0x22 }))));

            CAN_RESULT_1 frame = Assert.Single(Assert.Single(result.CAN_Result).CAN_Result_1);
            Assert.Equal(0x123, frame.identify_val);
            Assert.Equal(2, frame.std_dlc_val);
            Assert.Equal(new List<int> { 0x11, 0x22 }, frame.data_val);
            Assert.Equal(200, frame.s_start);
        }
    }
}
