/*
 * Loads 0/1 samples from a text file into the probe fields of a Decodrsd, sets up a Decod_process
 * for the chosen mode from Name=value arguments, runs it, and prints every CAN, LIN and SPI frame
 * found in decod.m_Result, giving each field's value and sample span. The Decodrsd must be filled
 * and handed to the process before any parameter is set and before decoding runs. Results are then
 * read back from that same Decodrsd. Field, Hex and Bytes build the printed text. CanFields
 * chooses between the standard and extended header, and CanTail prints the fields that follow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DeCoderLibrary;

// 示例：dotnet run --project example -- MODE FILE [Name=value ...]
// FILE 每行一根探针线：线名（01…06, 11…16）与其 0/1 采样
public static class Program
{
    public static int Main(string[] args)
    {
        // Fewer than two arguments exits with code 2. Every other path that returns gives 0, even
        // when nothing decodes.
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: MODE FILE [Name=value ...]   MODE: uart, i2c, can, lin, spi");
            return 2;
        }
        // Mode parsing ignores case, so "can" and "CAN" both work. An unknown name throws instead
        // of printing the usage line.
        dpubGloble.DecodingMode mode = Enum.Parse<dpubGloble.DecodingMode>(args[0], true);
        Decodrsd decod = new Decodrsd();
        foreach (string line in File.ReadAllLines(args[1]))
        {
            // A null separator array splits on any whitespace and drops empty pieces, so "01 0011"
            // gives the line name and its samples. Blank or one-token lines are skipped below.
            string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2) continue;
            // Reflection picks the public field named pDcompress plus the line name, so 11 selects
            // pDcompress11. Samples are appended to that probe's existing ToDigitals list, so a
            // name listed twice continues the same line.
            pdpubDATACOMPRESS probe = (pdpubDATACOMPRESS)typeof(Decodrsd).GetField("pDcompress" + parts[0]).GetValue(decod);
            // Each character becomes its offset from '0', so '0' and '1' give 0 and 1.
            foreach (char c in parts[1]) probe.ToDigitals.Add((byte)(c - '0'));
        }
        Decod_process process = new Decod_process();
        process._setpDecod(decod);
        for (int k = 2; k < args.Length; k++)
        {
            // Splitting at the first '=' only keeps any later '=' in the value. The name must
            // match an IdecodParamName member in exact case, and the value is passed on as text.
            string[] pair = args[k].Split('=', 2);
            process._setParams(mode, (int)Enum.Parse<IdecodParamName>(pair[0]), pair[1]);
        }
        process._ExecuteDecoding(mode);

        // Results are read from the Decodrsd given to the process, not from the process itself.
        RESULT result = decod.m_Result;
        int frames = 0;
        foreach (CAN_RESULT_1 f in result.can_result_1)
        {
            Console.WriteLine("can data   " + CanFields(f) + Field("DATA", Bytes(f.data_val), f.data_start, f.data_end) + CanTail(f));
            frames++;
        }
        foreach (CAN_RESULT_2 f in result.can_result_2)
        {
            Console.WriteLine("can remote " + CanFields(f) + CanTail(f));
            frames++;
        }
        foreach (LIN_RESULT r in result.lin_result_1)
        {
            foreach (LIN_RESULT_DETAILED f in r.Ilin_Result)
            {
                string text = "";
                // Break, sync, ID and parity fields print only when the break ends after it
                // starts. Otherwise the line shows just the data bytes.
                if (f.break_Field_e > f.break_Field_s)
                {
                    text = Field("BREAK", "", f.break_Field_s, f.break_Field_e) + Field("SYNC", Hex(f.SyncByteField_Data), f.SyncByteField_s, f.SyncByteField_s_e)
                        + Field("ID", Hex(f.FrameId_Data), f.FrameId_s, f.FrameId_e) + Field("P0", f.FrameId_P0_Data.ToString(), f.FrameId_P0_s, f.FrameId_P0_e)
                        + Field("P1", f.FrameId_P1_Data.ToString(), f.FrameId_P1_s, f.FrameId_P1_e);
                }
                foreach (LIN_RESULT_DETAILED_DATAFIELD d in f.DataFields)
                {
                    text += Field("DATA", Hex(d.DataField_Data), d.DataField_Data_s, d.DataField_Data_e);
                }
                Console.WriteLine(mode.ToString().ToLower() + " " + r.IdecodChannelsNoodle_Name + "  " + text);
                frames++;
            }
        }
        foreach (SPI_RESULT_1 f in result.spi_result_1)
        {
            // MISO shares the word's span, so only MOSI carries the position.
            Console.WriteLine("spi  " + Field("MOSI", Hex(f.MOSI_val), f.word_start, f.word_end) + "MISO=" + Hex(f.MISO_val));
            frames++;
        }
        if (0 == frames)
        {
            Console.WriteLine("nothing decoded");
        }
        return 0;
    }

    private static string CanFields(CAN_RESULT_2 f)
    {
        // A value of 2 selects the extended layout, with the 18-bit extension ID and the extended
        // RTR and DLC fields. Any other value prints the standard ones.
        if (2 == f.standard_Or_extension)
        {
            return Field("SOF", "", f.s_start, f.s_end) + Field("ID", Hex(f.identify_val), f.identify_start, f.identify_end)
                + Field("EXTID", Hex(f.ext_id_entify_val), f.ext_id_entify_start, f.ext_id_entify_end)
                + Field("RTR", f.ext_rtr_val.ToString(), f.ext_rtr_start, f.ext_rtr_end) + Field("DLC", f.ext_dlc_val.ToString(), f.ext_dlc_start, f.ext_dlc_end);
        }
        return Field("SOF", "", f.s_start, f.s_end) + Field("ID", Hex(f.identify_val), f.identify_start, f.identify_end)
            + Field("RTR", f.std_rtr_val.ToString(), f.std_rtr_start, f.std_rtr_end) + Field("DLC", f.std_dlc_val.ToString(), f.std_dlc_start, f.std_dlc_end);
    }

    private static string CanTail(CAN_RESULT_2 f)
    {
        return Field("CRC", Hex(f.crcSequence_val), f.crcSequence_start, f.crcSequence_end) + Field("ACK", f.ackSlot_val.ToString(), f.ackSlot_start, f.ackSlot_end)
            + Field("EOF", "", f.eof_start, f.eof_end);
    }

    /// <summary>
    /// Formats one field: Field("ID", "0x123", 210, 330) gives "ID=0x123@210-330  ". An empty value
    /// drops the "=" part, as for SOF and EOF.
    /// </summary>
    private static string Field(string name, string value, int start, int end)
    {
        return name + (value.Length > 0 ? "=" + value : "") + "@" + start + "-" + end + "  ";
    }

    private static string Hex(int value)
    {
        // X2 pads to at least two hex digits but never cuts longer values: 5 gives 0x05 and 0x123
        // gives 0x123.
        return "0x" + value.ToString("X2");
    }

    private static string Bytes(List<int> values)
    {
        // Joins data bytes with single spaces, so {0x11, 0x22} gives "0x11 0x22".
        return string.Join(" ", values.ConvertAll(Hex));
    }
}
