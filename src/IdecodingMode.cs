/*
 * Selects the bus protocol to decode; None (0) selects none.
 */
namespace DeCoderLibrary
{
    public enum IdecodingMode
    {
        None = 0,
        I2C = 1,
        UART = 2,
        CAN = 3,
        SPI = 4,
        LIN = 5,
    }
}
