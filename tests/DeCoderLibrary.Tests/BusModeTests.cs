/*
 * Tests that run Decod_process end to end in UART, I2C and SPI modes on synthetic captures from
 * Captures. Run loads each capture line into a probe, attaches the decoder, applies name/value
 * settings and executes. Mode helpers then reduce the RESULT to plain values so each test can
 * compare decoded bytes, sample positions, or MOSI/MISO word pairs.
 */
using System.Collections.Generic;
using Xunit;

namespace DeCoderLibrary.Tests
{
    // The UART, I2C and SPI modes of Decod_process.
    public class BusModeTests
    {
        /// <summary>
        /// Order matters: the decoder is attached before any setting is applied, and decoding runs
        /// last; the result is read back from the same Decodrsd instance.
        /// </summary>
        private static RESULT Run(dpubGloble.DecodingMode mode, List<byte>[] lines, params object[] nameValues)
        {
            Decodrsd decod = new Decodrsd();
            // I2C uses two probes, 01 and 11; the other modes use probes 01 to 04, and lines[k]
            // goes to probes[k] in that order.
            pdpubDATACOMPRESS[] probes = mode == dpubGloble.DecodingMode.I2C ? new[] { decod.pDcompress01, decod.pDcompress11 }
                : new[] { decod.pDcompress01, decod.pDcompress02, decod.pDcompress03, decod.pDcompress04 };
            for (int k = 0; k < lines.Length; k++) probes[k].ToDigitals = lines[k];
            Decod_process process = new Decod_process();
            process._setpDecod(decod);
            // nameValues is read as alternating pairs: a parameter name cast to int, then its
            // value.
            for (int k = 0; k < nameValues.Length; k += 2)
            {
                process._setParams(mode, (int)nameValues[k], nameValues[k + 1]);
            }
            process._ExecuteDecoding(mode);
            return decod.m_Result;
        }

        private static List<LIN_RESULT_DETAILED_DATAFIELD> Uart(List<byte> line, int freq, params object[] more)
        {
            // 9600 baud with 8 data bits by default. At freq 96000 that gives 96000 / 9600 = 10
            // samples per bit, which matches the Samples(..., 10) captures.
            List<object> settings = new List<object> { IdecodParamName.Uart_BaudRate, 9600, IdecodParamName.Uart_CurrentFreq, freq, IdecodParamName.Uart_DataBits, 8 };
            // Extra pairs are appended after the defaults, so they are applied later in Run.
            settings.AddRange(more);
            RESULT result = Run(dpubGloble.DecodingMode.UART, new[] { line }, settings.ToArray());
            // An empty list when nothing decoded; otherwise there must be exactly one result
            // holding exactly one frame list, whose fields are returned.
            return result.lin_result_1.Count == 0 ? new List<LIN_RESULT_DETAILED_DATAFIELD>() : Assert.Single(Assert.Single(result.lin_result_1).Ilin_Result).DataFields;
        }

        private static List<int> Values(List<LIN_RESULT_DETAILED_DATAFIELD> fields)
        {
            return fields.ConvertAll(f => f.DataField_Data);
        }

        [Fact]
        public void UartDecodesTextWithPositions()
        {
            List<LIN_RESULT_DETAILED_DATAFIELD> chars = Uart(Captures.Samples(Captures.Uart("Hi!"), 10), 96000);

            Assert.Equal(new List<int> { 0x48, 0x69, 0x21 }, Values(chars));
            // With 10 samples per bit: data starts at 40, one bit after the start bit at 30; the
            // stop bit starts at 40 + 8 × 10 = 120 and ends 10 samples later at 130.
            Assert.Equal(30, chars[0].DataField_s_s);
            Assert.Equal(40, chars[0].DataField_Data_s);
            Assert.Equal(120, chars[0].DataField_Data_Stop_s);
            Assert.Equal(130, chars[0].DataField_Data_Stop_e);
            // The gap before the second character runs from 130 to 150, two bit times.
            Assert.Equal(130, chars[1].InterByteSpace_Data_s);
            Assert.Equal(150, chars[1].InterByteSpace_Data_e);
        }

        [Fact]
        public void UartParityBitOrderDriftAndInvertedLine()
        {
            List<byte> inverted = Captures.Invert(Captures.Samples(Captures.Uart("Hi!"), 10));
            Assert.Equal(new List<int> { 0x48, 0x69, 0x21 }, Values(Uart(inverted, 96000, IdecodParamName.Uart_PotentialEnergy, 1)));
            // With data inversion also set, each byte comes back complemented: 0x48 gives 0xB7,
            // 0x69 gives 0x96, 0x21 gives 0xDE.
            Assert.Equal(new List<int> { 0xB7, 0x96, 0xDE }, Values(Uart(inverted, 96000, IdecodParamName.Uart_PotentialEnergy, 1, IdecodParamName.Uart_DatabitsInvert, 1)));
            Assert.Equal(new List<int> { 0x48, 0x69, 0x21 }, Values(Uart(Captures.Samples(Captures.Uart("Hi!", 2), 10), 96000, IdecodParamName.Uart_Parity, 2)));
            Assert.Equal(new List<int> { 0x48, 0x69, 0x21 }, Values(Uart(Captures.Samples(Captures.Uart("Hi!", 0, true), 10), 96000, IdecodParamName.Uart_BitSor, 1)));
            // 100000 / 9600 is about 10.42 samples per bit, so the bit edges drift against whole
            // samples across each character.
            Assert.Equal(new List<int> { 0x48, 0x69, 0x21 }, Values(Uart(Captures.Samples(Captures.Uart("Hi!"), 100000 / 9600.0), 100000)));
        }

        [Fact]
        public void UartSkipsGlitchesAndFramingErrors()
        {
            List<int> bits = Captures.Repeat(1, 3);
            bits.AddRange(Captures.Repeat(0, 10));
            bits.AddRange(Captures.Uart("B"));
            List<byte> line = Captures.Samples(bits, 10);
            // Samples 12 to 14 form a 3-sample low pulse inside the second idle bit (samples 10 to
            // 19), shorter than one 10-sample bit. The following low run lasts 10 bit times, so no
            // high stop bit appears where one is expected. Only 'B' (0x42) may decode.
            line[12] = line[13] = line[14] = 0;

            Assert.Equal(new List<int> { 0x42 }, Values(Uart(line, 96000)));
        }

        private static List<List<int>> I2cRun(List<byte>[] lines, params object[] settings)
        {
            List<List<int>> transfers = new List<List<int>>();
            foreach (LIN_RESULT r in Run(dpubGloble.DecodingMode.I2C, lines, settings).lin_result_1)
            {
                // Every I2C result must be reported on chB.
                Assert.Equal(IdecodChannelName.chB, r.IdecodChannelsNoodle_Name);
                transfers.AddRange(r.Ilin_Result.ConvertAll(t => Values(t.DataFields)));
            }
            return transfers;
        }

        /// <summary>
        /// A write of two bytes to address 0xA0, then a repeated start and a one-byte read from
        /// 0xA1. The repeated start splits this into two transfers.
        /// </summary>
        private static readonly int[] WriteThenRead = { Captures.Start, 0xA0, 0x00, 0x2A, Captures.Start, 0xA1, 0x99, Captures.Stop };

        [Fact]
        public void I2cDecodesWriteAndRepeatedStartRead()
        {
            Assert.Equal(new List<List<int>> { new List<int> { 0xA0, 0x00, 0x2A }, new List<int> { 0xA1, 0x99 } }, I2cRun(Captures.I2c(WriteThenRead)));
            LIN_RESULT_DETAILED_DATAFIELD address = Run(dpubGloble.DecodingMode.I2C, Captures.I2c(WriteThenRead)).lin_result_1[0].Ilin_Result[0].DataFields[0];
            // The data bits start 8 samples after 16, and the ack/stop slot begins 64 samples (8
            // bits × 8 samples) later: 24 + 64 = 88.
            Assert.Equal(16, address.DataField_s_s);
            Assert.Equal(24, address.DataField_Data_s);
            Assert.Equal(88, address.DataField_Data_Stop_s);
        }

        [Fact]
        public void I2cLeastSignificantBitFirst()
        {
            // Reading bits in reverse order: 0xA0 (10100000) becomes 0x05, 0x00 stays 0x00, and
            // 0x2A (00101010) becomes 0x54.
            Assert.Equal(new List<int> { 0x05, 0x00, 0x54 }, I2cRun(Captures.I2c(WriteThenRead), IdecodParamName.IIC_BitSor, 1)[0]);
        }

        [Fact]
        public void I2cNeedsStartAndDropsCutBytes()
        {
            // Bytes sent with no start condition yield no transfer at all.
            Assert.Empty(I2cRun(Captures.I2c(0x55, 0x12)));

            List<byte>[] lines = Captures.I2c(Captures.Start, 0xA0, 0x3C, Captures.Stop);
            // Removing 40 samples from index 124 on both lines truncates the second byte, so only
            // the address byte survives.
            foreach (List<byte> line in lines) line.RemoveRange(124, 40);
            Assert.Equal(new List<int> { 0xA0 }, Assert.Single(I2cRun(lines)));
        }

        private static readonly int[] Mosi = { 0x9F, 0x00, 0x00 }, Miso = { 0xFF, 0xEF, 0x40 };

        private static List<int[]> Spi(List<byte>[] lines, params object[] more)
        {
            // Channel indexes 0 to 3 match probes 01 to 04 in Run: clock, MOSI, MISO, chip select.
            List<object> settings = new List<object> { IdecodParamName.SPI_CLK, 0, IdecodParamName.SPI_MOSI, 1, IdecodParamName.SPI_MISO, 2, IdecodParamName.SPI_CS, 3, IdecodParamName.SPI_Wordsize, 8 };
            settings.AddRange(more);
            return Run(dpubGloble.DecodingMode.SPI, lines, settings.ToArray()).spi_result_1.ConvertAll(w => new[] { w.MOSI_val, w.MISO_val });
        }

        [Fact]
        public void SpiMode0DecodesWordPairs()
        {
            Assert.Equal(new List<int[]> { new[] { 0x9F, 0xFF }, new[] { 0x00, 0xEF }, new[] { 0x00, 0x40 } }, Spi(Captures.Spi(0, 0, Mosi, Miso)));
        }

        [Fact]
        public void SpiMode3AndLeastSignificantBitFirst()
        {
            List<byte>[] lines = Captures.Spi(1, 1, Mosi, Miso);
            Assert.Equal(new List<int[]> { new[] { 0x9F, 0xFF }, new[] { 0x00, 0xEF }, new[] { 0x00, 0x40 } },
                Spi(lines, IdecodParamName.SPI_CPOL, 1, IdecodParamName.SPI_CPHA, 1));
            // LSB-first reverses the bits of each word: 0x9F (10011111) becomes 0xF9, and 0xFF is
            // unchanged.
            Assert.Equal(new[] { 0xF9, 0xFF }, Spi(lines, IdecodParamName.SPI_CPOL, 1, IdecodParamName.SPI_CPHA, 1, IdecodParamName.SPI_BitOrder, 1)[0]);
        }

        [Fact]
        public void SpiStartFromAndCutWords()
        {
            List<byte>[] lines = Captures.Spi(0, 0, new[] { 0x9F }, new[] { 0xFF }, true);
            List<byte>[] cut = Captures.Spi(0, 0, new[] { 0xAB }, new[] { 0xCD });
            List<byte>[] last = Captures.Spi(0, 0, new[] { 0x12 }, new[] { 0x34 });
            for (int k = 0; k < 4; k++)
            {
                // Each line becomes three captures in a row: a first word, a word with 32 samples
                // cut out from index 44, and a final word.
                cut[k].RemoveRange(44, 32);
                lines[k].AddRange(cut[k]);
                lines[k].AddRange(last[k]);
            }

            // The truncated word is never reported. The first word, built with the extra Captures
            // flag, is decoded only when IsStartFrom is 1.
            Assert.Equal(new List<int[]> { new[] { 0x9F, 0xFF }, new[] { 0x12, 0x34 } }, Spi(lines, IdecodParamName.SPI_IsStartFrom, 1));
            Assert.Equal(new List<int[]> { new[] { 0x12, 0x34 } }, Spi(lines, IdecodParamName.SPI_IsStartFrom, 0));
        }
    }
}
