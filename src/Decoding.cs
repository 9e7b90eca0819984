/*
 * Holds the settings of every protocol and runs one protocol's decode against a shared Decodrsd
 * context. A caller hands the context to _setpDecod, stores settings with setParams, then calls
 * _DecodAction, which each protocol subclass overrides. Without a context, every override returns
 * at once. CAN and LIN send their probe lines through IdecodBusAction, which feeds the lines as
 * digital channels into a bus object and runs its preparation steps. They then execute the bus and
 * append its results to the context's RESULT rather than replacing it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DeCoderLibrary
{
    //解码类：各协议的设置与解码
    public class Decoding
    {
        public UartParam1 m_UartParam = new UartParam1();
        public IicParam1 m_IicParam = new IicParam1();
        public CANParam m_CANParam = new CANParam();
        public SPIParam1 m_SPIParam = new SPIParam1();
        /// <summary>
        /// Null until _setpDecod runs; every _DecodAction override checks it and does nothing while
        /// it is null.
        /// </summary>
        protected Decodrsd m_decod = null;

        public void _setpDecod(Decodrsd _decod)
        {
            m_decod = _decod;
        }

        /// <summary>
        /// _index 为 IdecodParamName，_obj 为数字、bool 或其文字
        /// </summary>
        public void setParams(dpubGloble.DecodingMode _mode, int _index, Object _obj)
        {
            // Every value goes through ToInt first, so a bool, a number or its text all arrive as
            // an int; e.g. the string "True" becomes 1 and "9600" becomes 9600.
            int _val = ToInt(_obj);
            // An index that matches no case leaves every setting unchanged.
            switch ((IdecodParamName)_index)
            {
                case IdecodParamName.Uart_BaudRate: m_UartParam.BaudRate = _val; break;
                case IdecodParamName.Uart_DataBits: m_UartParam.DataBits = _val; break;
                // Parity and StopBits are cast straight to the System.IO.Ports enums, so 0 means
                // Parity.None and 2 means StopBits.Two.
                case IdecodParamName.Uart_Parity: m_UartParam.Parity = (System.IO.Ports.Parity)_val; break;
                case IdecodParamName.Uart_StopBits: m_UartParam.StopBits = (System.IO.Ports.StopBits)_val; break;
                // Byte casts keep only the low 8 bits, so 256 stored here becomes 0.
                case IdecodParamName.Uart_BitSor: m_UartParam.BitSor = (byte)_val; break;
                case IdecodParamName.Uart_PotentialEnergy: m_UartParam.PotentialEnergy = (byte)_val; break;
                case IdecodParamName.Uart_DatabitsInvert: m_UartParam.DatabitsInvert = (byte)_val; break;
                case IdecodParamName.Uart_CurrentFreq: m_UartParam.CurrentFreq = _val; break;
                case IdecodParamName.IIC_BitSor: m_IicParam.BitSor = (byte)_val; break;
                case IdecodParamName.IIC_PotentialEnergy: m_IicParam.PotentialEnergy = (byte)_val; break;
                case IdecodParamName.IIC_DatabitsInvert: m_IicParam.DatabitsInvert = (byte)_val; break;
                case IdecodParamName.CAN_SdLine: m_CANParam.SdLine = (byte)_val; break;
                case IdecodParamName.CAN_DataType_DataFrame:
                case IdecodParamName.CAN_DataType_RemoteFrame:
                case IdecodParamName.CAN_DataType_ErrorFrame:
                case IdecodParamName.CAN_DataType_OverloadFrame:
                case IdecodParamName.CAN_DataType_SpaceFrame:
                    // 从 bit0 起每种帧一位
                    int _bit = 1 << (_index - (int)IdecodParamName.CAN_DataType_DataFrame);
                    m_CANParam.DataType = (byte)(0 != _val ? (m_CANParam.DataType | _bit) : (m_CANParam.DataType & ~_bit));
                    break;
                case IdecodParamName.CAN_LinkMode_s: m_CANParam.LinkMode_s = (byte)_val; break;
                case IdecodParamName.CAN_LinkMode_d: m_CANParam.LinkMode_d = (byte)_val; break;
                case IdecodParamName.CAN_IdPenaltyZone: m_CANParam.IdPenaltyZone = (byte)_val; break;
                case IdecodParamName.SPI_CLK: m_SPIParam.CLK = _val; break;
                case IdecodParamName.SPI_MOSI: m_SPIParam.MOSI = _val; break;
                case IdecodParamName.SPI_MISO: m_SPIParam.MISO = _val; break;
                case IdecodParamName.SPI_CS: m_SPIParam.CS = _val; break;
                case IdecodParamName.SPI_CSpolarity: m_SPIParam.CSpolarity = (byte)_val; break;
                case IdecodParamName.SPI_CPOL: m_SPIParam.CPOL = (byte)_val; break;
                case IdecodParamName.SPI_CPHA: m_SPIParam.CPHA = (byte)_val; break;
                case IdecodParamName.SPI_BitOrder: m_SPIParam.BitOrder = (byte)_val; break;
                case IdecodParamName.SPI_Wordsize: m_SPIParam.Wordsize = _val; break;
                // Any nonzero value turns StartFrom on.
                case IdecodParamName.SPI_IsStartFrom: m_SPIParam.StartFrom = (0 != _val); break;
            }
        }

        /// <summary>
        /// Text that parses as a bool becomes true or false first, because Convert.ToInt32 can't
        /// read "true" as a number. Other text must be an integer in invariant format, or Convert
        /// throws FormatException, and null converts to 0.
        /// </summary>
        private static int ToInt(Object _obj)
        {
            bool _b;
            string _text = _obj as string;
            if (_text != null && bool.TryParse(_text, out _b))
            {
                _obj = _b;
            }
            return Convert.ToInt32(_obj, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The base version does nothing; subclasses read m_decod and append their results to
        /// m_decod.m_Result.
        /// </summary>
        public virtual void _DecodAction()
        {
        }

        /// <summary>
        /// 按 Idecod_Function 的顺序把探针线作为数字通道 chA、chB… 送入总线解码
        /// </summary>
        protected Idecod_BUSRESULT IdecodBusAction(Idecod_Process _bus, IdecodParams _params, params List<byte>[] _lines)
        {
            // The shared static channel list is emptied before this call's lines are added.
            IdecodUSBInterChannels.IdecodUSBInter_Channels.Clear();
            for (int k = 0; k < _lines.Length; k++)
            {
                IdecodChannel _channel = new IdecodChannel();
                // Line k becomes channel k + 1, so the first line is chA and the second chB; the
                // type is always digital.
                _channel.IdecodChannelAddDatas(IdecodChannelType.digital, (IdecodChannelName)(k + 1), _lines[k]);
                _bus.IdecodUSBInterChannelsAdd(_channel);
            }
            Idecod_BUSRESULT _busResult = new Idecod_BUSRESULT();
            // m_decod must be set before this point, because the glitch step below reads
            // nP_bGlitch and nP_GlitchWid from m_decod.m_Param.
            _bus.IdecodChannelsToDigitalExecute(_params);
            _bus.IdecodChannelsUnionSetIdecodParams(_params);
            _bus.IdecodChannelsUnionSetIdecodBusResult(_busResult);
            _bus.IdeodChannelsUnionAction();
            _bus.IdecodChannelsSubsectionAction();
            _bus.IdecodChannelsSubsectionAlignmentGlitchAction(m_decod.m_Param.nP_bGlitch, m_decod.m_Param.nP_GlitchWid,
                IdecodChannelsSubsection_Alignment_Glitch.IdecodChannelsSubsection_Alignment_Glitch_nP_BitTolerance, _params);
            // Callers read this object only after calling _ExecuteDecod on the same bus.
            return _busResult;
        }
    }

    public class CAN : Decoding
    {
        public override void _DecodAction()
        {
            if (null == m_decod) return;
            Idecod_CANBUS _bus = new Idecod_CANBUS();
            IdecodParams _params = new IdecodParams();
            _params.IdecodParams_dMode = IdecodingMode.CAN;
            _params.IdecodParams_CANParam = m_CANParam;
            // pDcompress01 enters as chA and pDcompress11 as chB.
            Idecod_BUSRESULT _busResult = IdecodBusAction(_bus, _params, m_decod.pDcompress01.ToDigitals, m_decod.pDcompress11.ToDigitals);
            _bus._ExecuteDecod();
            // Each channel's data frames and remote frames are appended, in channel order, to the
            // two context lists.
            foreach (CAN_RESULT _result in _busResult.CAN_Result)
            {
                m_decod.m_Result.can_result_1.AddRange(_result.CAN_Result_1);
                m_decod.m_Result.can_result_2.AddRange(_result.CAN_Result_2);
            }
        }
    }

    public class LIN : Decoding
    {
        public override void _DecodAction()
        {
            if (null == m_decod) return;
            Idecod_LINBUS _bus = new Idecod_LINBUS();
            IdecodParams _params = new IdecodParams();
            _params.IdecodParams_dMode = IdecodingMode.LIN;
            Idecod_BUSRESULT _busResult = IdecodBusAction(_bus, _params, m_decod.pDcompress01.ToDigitals);
            // Only chA is requested, matching the single line passed above.
            _bus._ExecuteDecod(new List<IdecodChannelName> { IdecodChannelName.chA });
            // LIN results go to lin_result_1, the same list that the I2C and UART decoders fill.
            m_decod.m_Result.lin_result_1.AddRange(_busResult.LIN_Result);
        }
    }

}
