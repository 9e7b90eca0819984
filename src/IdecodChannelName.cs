namespace DeCoderLibrary
{
    /// <summary>
    /// 通道名称
    /// </summary>
    public enum IdecodChannelName
    {
        None = 0,
        chA = 1,
        chB = 2,
        chAchB_Analog_Union = 3,   // chA 与 chB 联合通道
    }
}
