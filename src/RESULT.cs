/*
 * Collects decoded bus results in four lists: two CAN result kinds, LIN and SPI. _ClearRESULT
 * empties all four, while _initResult empties only the lists tied to the given mode, reusing the
 * LIN list for UART and I2C as well.
 */
using System.Collections.Generic;

namespace DeCoderLibrary
{
    //总线解析结果
    public class RESULT : dpubGloble
    {
        public List<CAN_RESULT_1> can_result_1 = new List<CAN_RESULT_1>();
        public List<CAN_RESULT_2> can_result_2 = new List<CAN_RESULT_2>();
        public List<LIN_RESULT> lin_result_1 = new List<LIN_RESULT>();
        public List<SPI_RESULT_1> spi_result_1 = new List<SPI_RESULT_1>();
        //清空
        public void _ClearRESULT()
        {
            can_result_1.Clear();
            can_result_2.Clear();
            lin_result_1.Clear();
            spi_result_1.Clear();
        }
        /// <summary>
        /// A mode matching none of the branches leaves every list untouched.
        /// </summary>
        public void _initResult(DecodingMode _mode)
        {
            if (_mode == DecodingMode.UART)
            {
                lin_result_1.Clear();
            }
            else if (_mode == DecodingMode.I2C)
            {
                lin_result_1.Clear();
            }
            else if (_mode == DecodingMode.CAN)
            {
                can_result_1.Clear();
                can_result_2.Clear();
            }
            else if (_mode == DecodingMode.LIN)
            {
                lin_result_1.Clear();
            }
            else if (_mode == DecodingMode.SPI)
            {
                spi_result_1.Clear();
            }
        }
    }
}
