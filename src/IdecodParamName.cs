/*
 * Decoder settings are numbered in one sequence with no gaps or repeats, grouped by bus: UART 0–7,
 * I2C 8–10, CAN 11–19 and SPI 20–29.
 */
namespace DeCoderLibrary
{
    public enum IdecodParamName
    {
        Uart_BaudRate = 0,
        Uart_DataBits = 1,
        Uart_Parity = 2,
        Uart_StopBits = 3,
        Uart_BitSor  = 4,
        Uart_PotentialEnergy = 5,
        Uart_DatabitsInvert = 6,
        Uart_CurrentFreq = 7,

        IIC_BitSor = 8,
        IIC_PotentialEnergy = 9,
        IIC_DatabitsInvert = 10,

        CAN_SdLine = 11,
        /// <summary>
        /// Each CAN frame type, and each of the two link modes, has its own entry.
        /// </summary>
        CAN_DataType_DataFrame = 12,
        CAN_DataType_RemoteFrame = 13,
        CAN_DataType_ErrorFrame = 14,
        CAN_DataType_OverloadFrame = 15,
        CAN_DataType_SpaceFrame = 16,
        CAN_LinkMode_s = 17,
        CAN_LinkMode_d = 18,
        CAN_IdPenaltyZone = 19,
        
        /// <summary>
        /// The SPI entries name the four signal lines first, then polarity, phase, bit order and
        /// word size.
        /// </summary>
        SPI_CLK = 20,
        SPI_MOSI = 21,
        SPI_MISO = 22,
        SPI_CS = 23,
        SPI_CSpolarity = 24,
        SPI_CPOL =  25,
        SPI_CPHA = 26,
        SPI_BitOrder = 27,
        SPI_Wordsize = 28,
		SPI_IsStartFrom = 29,
    }
}
