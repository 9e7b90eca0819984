namespace DeCoderLibrary
{
    /*总线解码的基类*/
    public class Idecod_Process : IdecodChannelsSubsection_Alignment_Glitch
    {
    }
}
