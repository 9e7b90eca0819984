namespace DeCoderLibrary
{
    /// <summary>
    /// Each member's numeric value is its name suffix minus one. Example: USBMemoryToDatas_1 is 0.
    /// Members are listed in pipeline order, from raw USB data through digital conversion,
    /// parameters, results, segmentation and screen mapping.
    /// </summary>
    public enum Idecod_Function
    {
        /// <summary>
        /// 将读取出来的USB数据转换为 IDecodeChannel
        /// </summary>
        USBMemoryToDatas_1 = 0,

        /// <summary>
        /// 将  IDecodeChannel 加入总线
        /// </summary>
        IdecodUSBInterChannelsAdd_2 = 1,

        /// <summary>
        /// ①：将IDecodeChannel放入 digitalDataChannel1--12
        ///  ② 转换为数字量，存储于 digitalChannel源数据，根据通道类型进行简单的 一一映射
        /// </summary>
        IdecodChannelsToDigitalExecute_3 = 2,

        /// <summary>
        /// 对ChannelDigitalResource 进行参数设置 
        /// </summary>
        IdecodChannelsUnionSetIdecodParams_4 = 3,

        /// <summary>
        /// 将结果放入ChannelDigitalResource
        /// </summary>
        IdecodChannelsUnionSetIdecodBusResult_5 = 4,

        /// <summary>
        ///  将参数 ChannelDigitalResource.pInChannelDigitalResource_IdecodBusResult
        ///  包装为 IDecodeChannel,放入
        ///  data_IDecodeChannel 等待输出
        /// </summary>
        IdeodChannelsUnionAction_6 = 5,

        /// <summary>
        /// 对 ChannelDigitalResource 分段
        /// </summary>
        IdecodChannelsSubsectionAction_7 = 6,

        /// <summary>
        ///  分段转换为屏幕记录
        /// </summary>
        IdecodChannelsSubToScreenPixel_8 = 7,

        /// <summary>
        /// 分段对齐分段
        /// </summary>
        IdecodChannelsSubsectionAlignmentGlitchAction_9 = 8,

        /// <summary>
        /// 分段对齐屏幕自动求得 
        /// </summary>
        IdecodChannelsSubsectionToScreenPixelAgreement_X = 9,


    }
}
