namespace DeCoderLibrary
{
    /// <summary>
    /// None is 0, so an unset field of this type reads as None.
    /// </summary>
    public enum IdecodChannelType
    {
        None = 0,    // 未知
        Analog = 1 , // 模拟量
        digital = 2  // 数字量

    }
}
