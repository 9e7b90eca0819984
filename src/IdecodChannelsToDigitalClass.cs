/*
 * Pairs one digitized channel with its threshold byte.
 */
namespace DeCoderLibrary
{
    /*数字化后的通道*/
    public class IdecodChannelsToDigitalClass
    {
        public byte bthreshold;
        public IdecodChannel Idecodchannel = new IdecodChannel();
    }
}
