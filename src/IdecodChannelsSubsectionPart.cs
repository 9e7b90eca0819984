/*
 * Defines containers for a channel split into segments and for the glitches found on a channel. A
 * part keeps its segments together with the channel's name, type, maximum, minimum and threshold.
 * Glitch lists are kept per channel name.
 */
using System.Collections.Generic;

namespace DeCoderLibrary
{
    /*分段中的一段*/
    public class IdecodChannelsSubsectionCompr : dpubDATACOMPRESS
    {
        public bool IsFix;              //已按比特位校正
    }

    /*通道分段*/
    public class IdecodChannelsSubsectionPart
    {
        public List<IdecodChannelsSubsectionCompr> IdecodChannelsSubsectionPart_Comprs = new List<IdecodChannelsSubsectionCompr>();
        public IdecodChannelType IdecodChannelsNoodle_Type;
        public IdecodChannelName IdecodChannel_Name;
        public int IdecodChannel_nMax;
        public int IdecodChannel_nMin;
        public byte bthreshold;
        public bool bIdecodChannelAmend;
    }

    /*毛刺*/
    public class IdecodChannelsSubsection_GlitchClass : pdpubGlitch
    {
    }

    /*一个通道的毛刺*/
    public class IdecodChannelsSubsection_Glitch
    {
        public IdecodChannelName IdecodChannel_Name;
        public List<IdecodChannelsSubsection_GlitchClass> Glitchs = new List<IdecodChannelsSubsection_GlitchClass>();
    }
}
