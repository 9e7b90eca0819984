/*
 * Keeps the channels for a bus decode in one static list, so every instance reads and adds to the
 * same list; the null check reports an empty list.
 */
using System.Collections.Generic;

namespace DeCoderLibrary
{
    /*总线上的通道集合*/
    public class IdecodUSBInterChannels
    {
        public static List<IdecodChannel> IdecodUSBInter_Channels = new List<IdecodChannel>();

        public bool IdecodUSBInterChannelsIsNull()
        {
            return (IdecodUSBInter_Channels.Count <= 0);
        }

        /*将 IDecodeChannel 加入总线*/
        public void IdecodUSBInterChannelsAdd(IdecodChannel _IdecodChannel)
        {
            IdecodUSBInter_Channels.Add(_IdecodChannel);
        }
    }
}
