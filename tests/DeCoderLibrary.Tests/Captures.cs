/*
 * Builds ideal bus captures for the tests: CAN, LIN and UART bit lists, sample lists made from
 * them, and multi-line I2C and SPI sample sets. The bit builders return lists of 0/1 bus levels.
 * Samples stretches such a list to a fixed number of samples per bit, and Analog and Invert turn
 * 0/1 samples into the analog or complementary lines the decoders read. Bits, Repeat and UartByte
 * are the pieces the frame builders put together. Put writes one level to each parallel line for a
 * given number of samples, so every line keeps the same length.
 */
using System.Collections.Generic;

namespace DeCoderLibrary.Tests
{
    // Builds sample captures of frames by each bus's rules.
    public static class Captures
    {
        /// <summary>
        /// Takes the low count bits of value. With msbFirst the shifts run from count-1 down,
        /// otherwise from 0 up, so Bits(6, 3) gives 1,1,0 and Bits(6, 3, false) gives 0,1,1.
        /// </summary>
        public static List<int> Bits(int value, int count, bool msbFirst = true)
        {
            List<int> bits = new List<int>();
            for (int k = 0; k < count; k++)
            {
                int shift = msbFirst ? count - 1 - k : k;
                bits.Add((value >> shift) & 1);
            }
            return bits;
        }

        public static List<int> Repeat(int level, int count)
        {
            List<int> bits = new List<int>();
            for (int k = 0; k < count; k++) bits.Add(level);
            return bits;
        }

        // A standard or extended CAN frame as bus levels (0 dominant): stuffed SOF..CRC,
        // delimiters, ACK low, `eof` EOF bits.
        public static List<int> CanFrame(int id, int[] data, bool remote = false, int dlc = -1, bool ext = false, int eof = 7)
        {
            List<int> raw = new List<int> { 0 };
            // For an extended frame the 11 bits sent first are the identifier's top bits (id >>
            // 18). Two recessive bits follow, then the low 18 bits.
            raw.AddRange(Bits(ext ? id >> 18 : id, 11));
            if (ext)
            {
                raw.AddRange(new[] { 1, 1 });
                raw.AddRange(Bits(id, 18));
            }
            // The RTR bit, recessive only for a remote frame, is followed by two dominant bits.
            raw.AddRange(new[] { remote ? 1 : 0, 0, 0 });
            // dlc defaults to the data length, but a remote frame can carry a nonzero DLC with no
            // data, as the remote-frame tests use.
            raw.AddRange(Bits(dlc < 0 ? data.Length : dlc, 4));
            if (!remote)
            {
                foreach (int b in data) raw.AddRange(Bits(b, 8));
            }
            // A 15-bit CRC shift register runs over the unstuffed bits from SOF through the data.
            // Each step shifts left within 15 bits and XORs in 0x4599 when the incoming bit
            // differs from the bit shifted out.
            int crc = 0;
            foreach (int bit in raw)
            {
                int next = bit ^ ((crc >> 14) & 1);
                crc = (crc << 1) & 0x7FFF;
                if (next == 1) crc ^= 0x4599;
            }
            // The CRC is appended before stuffing, so stuff bits are inserted in the CRC field
            // too.
            raw.AddRange(Bits(crc, 15));
            List<int> frame = new List<int>();
            int run = 0;
            int last = -1;
            // Bit stuffing inserts a complement bit after five equal bits, and that bit counts as
            // the first of a new run. So 0,0,0,0,0,0 comes out as 0,0,0,0,0,1,0, and a stuff bit
            // can itself start a run of five.
            foreach (int bit in raw)
            {
                frame.Add(bit);
                run = bit == last ? run + 1 : 1;
                last = bit;
                if (run == 5)
                {
                    frame.Add(1 - bit);
                    last = 1 - bit;
                    run = 1;
                }
            }
            // The CRC delimiter, a dominant ACK slot and the ACK delimiter follow unstuffed. An
            // eof below 7 builds a frame whose end is cut short.
            frame.AddRange(new[] { 1, 0, 1 });
            frame.AddRange(Repeat(1, eof));
            return frame;
        }

        // Idle, then each frame with idle after it.
        public static List<int> CanBus(params List<int>[] frames)
        {
            // 20 recessive bits lead the bus and follow each frame. At 10 samples a bit, the first
            // SOF starts at sample 200.
            List<int> bits = Repeat(1, 20);
            foreach (List<int> frame in frames)
            {
                bits.AddRange(frame);
                bits.AddRange(Repeat(1, 20));
            }
            return bits;
        }

        // A LIN frame: break, delimiter, sync 0x55, protected identifier and data bytes,
        // each data byte followed by `space` idle bits.
        public static List<int> LinFrame(int id, int[] data, int space = 0)
        {
            // The break is 13 dominant bits plus a one-bit delimiter. No idle bits separate the
            // sync and ID bytes from each other or from the first data byte.
            List<int> bits = Repeat(0, 13);
            bits.Add(1);
            // These are the parity bits of the 6-bit ID: p0 is ID0^ID1^ID2^ID4, and p1 is the
            // inverse of ID1^ID3^ID4^ID5. For 0x12, p0 is 0 and p1 is 1, so 0x92 is sent. An id
            // above 0x3F would overlap the parity bits.
            int p0 = (id ^ (id >> 1) ^ (id >> 2) ^ (id >> 4)) & 1;
            int p1 = ~((id >> 1) ^ (id >> 3) ^ (id >> 4) ^ (id >> 5)) & 1;
            bits.AddRange(UartByte(0x55));
            bits.AddRange(UartByte(id | (p0 << 6) | (p1 << 7)));
            foreach (int b in data)
            {
                bits.AddRange(UartByte(b));
                bits.AddRange(Repeat(1, space));
            }
            return bits;
        }

        /// <summary>
        /// Sends a start bit 0, eight data bits LSB first and a stop bit 1, so 0x55 gives
        /// 0,1,0,1,0,1,0,1,0,1.
        /// </summary>
        public static List<int> UartByte(int value)
        {
            List<int> bits = new List<int> { 0 };
            bits.AddRange(Bits(value, 8, false));
            bits.Add(1);
            return bits;
        }

        public static List<byte> Samples(List<int> bits, double perBit)
        {
            List<byte> samples = new List<byte>();
            // Sample k copies bit floor(k / perBit), which gives floor(count * perBit) samples.
            // perBit 10 makes each bit ten samples, and perBit 2.5 maps the ten samples of four
            // bits to 0,0,0,1,1,2,2,2,3,3.
            for (int k = 0; k < (int)(bits.Count * perBit); k++) samples.Add((byte)bits[(int)(k / perBit)]);
            return samples;
        }

        // UART characters, idle high between them; parity 2 adds an even parity bit.
        public static List<int> Uart(string text, int parity = 0, bool msbFirst = false)
        {
            List<int> bits = Repeat(1, 3);
            foreach (char c in text)
            {
                bits.Add(0);
                // There is no explicit stop bit: the three idle-high bits after each character act
                // as one.
                bits.AddRange(Bits(c, 8, msbFirst));
                // Even parity counts the ones in the low eight bits. Bit order does not change
                // that count, so MSB-first Bits serves for either msbFirst setting.
                if (parity == 2) bits.Add(Bits(c, 8).FindAll(b => b == 1).Count % 2);
                bits.AddRange(Repeat(1, 3));
            }
            return bits;
        }

        private static void Put(List<byte>[] lines, int samples, params int[] levels)
        {
            // levels[j] goes to lines[j] for each sample. Every call writes all the lines it is
            // given levels for, which keeps them the same length.
            for (int k = 0; k < samples; k++)
            {
                for (int j = 0; j < levels.Length; j++) lines[j].Add((byte)levels[j]);
            }
        }

        /// <summary>
        /// The markers are negative so they cannot collide with byte values in an I2C script.
        /// </summary>
        public const int Start = -1, Stop = -2;

        // SCL and SDA, 8 samples a clock: Start, Stop or a byte that the receiver ACKs.
        public static List<byte>[] I2c(params int[] script)
        {
            List<byte>[] lines = { new List<byte>(), new List<byte>() };
            Put(lines, 8, 1, 1);
            foreach (int step in script)
            {
                if (step == Start)
                {
                    // SCL first goes low, then SDA stays high through a high SCL. SDA then falls
                    // while SCL stays high, which marks START.
                    Put(lines, 4, 0, 1);
                    Put(lines, 4, 1, 1);
                    Put(lines, 4, 1, 0);
                }
                else if (step == Stop)
                {
                    // SDA stays low across one clock, then rises while SCL is high to mark STOP.
                    // Both lines then idle high for 8 samples.
                    Put(lines, 4, 0, 0);
                    Put(lines, 4, 1, 0);
                    Put(lines, 8, 1, 1);
                }
                else
                {
                    // Sends eight data bits MSB first, then a 0 for the receiver's ACK. Each bit
                    // holds through both the low and high halves of its clock, so SDA changes only
                    // while SCL is low.
                    List<int> bits = Bits(step, 8);
                    bits.Add(0);
                    foreach (int bit in bits)
                    {
                        Put(lines, 4, 0, bit);
                        Put(lines, 4, 1, bit);
                    }
                }
            }
            return lines;
        }

        // CLK, MOSI, MISO and CS (active low), 8 samples a clock.
        public static List<byte>[] Spi(int cpol, int cpha, int[] mosi, int[] miso, bool csLowAtStart = false)
        {
            List<byte>[] lines = { new List<byte>(), new List<byte>(), new List<byte>(), new List<byte>() };
            // CS either starts high for 8 samples or, with csLowAtStart, is already low for 2
            // samples. Then come 4 samples of low CS with the clock at its idle level, cpol.
            Put(lines, csLowAtStart ? 2 : 8, cpol, 1, 1, csLowAtStart ? 0 : 1);
            Put(lines, 4, cpol, 1, 1, 0);
            for (int w = 0; w < mosi.Length; w++)
            {
                List<int> m = Bits(mosi[w], 8), s = Bits(miso[w], 8);
                for (int b = 0; b < 8; b++)
                {
                    // Each bit spends 4 samples at cpol^cpha and 4 at the opposite level. With
                    // cpha 0 the clock leaves its idle level mid-bit; with cpha 1 it leaves at the
                    // bit's start. For example, cpol 0 and cpha 0 give a rising edge in the middle
                    // of each bit. miso needs at least as many words as mosi.
                    Put(lines, 4, cpol ^ cpha, m[b], s[b], 0);
                    Put(lines, 4, 1 - (cpol ^ cpha), m[b], s[b], 0);
                }
            }
            // The clock returns to idle for 4 samples before CS rises, then all lines idle for 8
            // samples with CS high.
            Put(lines, 4, cpol, 1, 1, 0);
            Put(lines, 8, cpol, 1, 1, 1);
            return lines;
        }

        // 0/1 samples as analog bytes, with a small ripple on both levels.
        public static List<byte> Analog(List<byte> digital, byte low, byte high)
        {
            List<byte> samples = new List<byte>();
            for (int k = 0; k < digital.Count; k++)
            {
                // The ripple k % 3 adds 0, 1 or 2 by sample index, so a low of 76 gives 76, 77,
                // 78, 76, and so on.
                samples.Add((byte)((digital[k] == 1 ? high : low) + k % 3));
            }
            return samples;
        }

        public static List<byte> Invert(List<byte> samples)
        {
            // Meant for 0/1 samples: it swaps 0 and 1, which builds the complementary CAN line.
            return samples.ConvertAll(s => (byte)(1 - s));
        }
    }
}
