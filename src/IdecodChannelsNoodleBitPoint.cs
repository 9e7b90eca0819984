/*
 * Two enums describe the same 32 channels in two ways. The first gives each channel a one-bit
 * mask, and the second gives that bit's index. A mask equals 1 shifted left by its index, so ch_05
 * = 0x20 = 1 << 5 pairs with ch_Val_05 = 5.
 */
namespace DeCoderLibrary
{
    public enum IdecodChannelsNoodleBitPoint
    {
        /// <summary>
        /// 999 is not a power of two, so unlike the channel masks it sets several bits at once.
        /// </summary>
        ch_None = 999,
        ch_00 = 1,
        ch_01 = 2,
        ch_02 = 4,
        ch_03 = 8,

        ch_04 = 0x10,
        ch_05 = 0x20,
        ch_06 = 0x40,
        ch_07 = 0x80,

        ch_08 = 0x100,
        ch_09 = 0x200,
        ch_10 = 0x400,
        ch_11 = 0x800,

        ch_12 = 0x1000,
        ch_13 = 0x2000,
        ch_14 = 0x4000,
        ch_15 = 0x8000,

        ch_16 = 0x10000,
        ch_17 = 0x20000,
        ch_18 = 0x40000,
        ch_19 = 0x80000,

        ch_20 = 0x100000,
        ch_21 = 0x200000,
        ch_22 = 0x400000,
        ch_23 = 0x800000,

        ch_24 = 0x1000000,
        ch_25 = 0x2000000,
        ch_26 = 0x4000000,
        ch_27 = 0x8000000,

        ch_28 = 0x10000000,
        ch_29 = 0x20000000,
        ch_30 = 0x40000000,
        /// <summary>
        /// 0x80000000 exceeds int's range, so the unchecked cast wraps it to int.MinValue
        /// (-2147483648), the sign bit.
        /// </summary>
        ch_31 = unchecked((int)0x80000000),
        
        
    }

    public enum IdecodChannelsNoodleBitPointVal
    {
        
        /// <summary>
        /// This shares value 0 with ch_Val_00, so a 0 alone cannot tell "no channel" from channel
        /// 00.
        /// </summary>
        ch_None = 0,
        ch_Val_00 = 0,
        ch_Val_01 = 1,
        ch_Val_02 = 2,
        ch_Val_03 = 3,
        ch_Val_04 = 4,
        ch_Val_05 = 5,
        ch_Val_06 = 6,
        ch_Val_07 = 7,
        ch_Val_08 = 8,
        ch_Val_09 = 9,
        ch_Val_10 = 10,
        ch_Val_11 = 11,
        ch_Val_12 = 12,
        ch_Val_13 = 13,
        ch_Val_14 = 14,
        ch_Val_15 = 15,
        ch_Val_16 = 16,
        ch_Val_17 = 17,
        ch_Val_18 = 18,
        ch_Val_19 = 19,
        ch_Val_20 = 20,
        ch_Val_21 = 21,
        ch_Val_22 = 22,
        ch_Val_23 = 23,
        ch_Val_24 = 24,
        ch_Val_25 = 25,
        ch_Val_26 = 26,
        ch_Val_27 = 27,
        ch_Val_28 = 28,
        ch_Val_29 = 29,
        ch_Val_30 = 30,
        ch_Val_31 = 31,
        
    }
}
