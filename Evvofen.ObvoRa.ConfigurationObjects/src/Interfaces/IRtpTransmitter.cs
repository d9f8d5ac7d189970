/*
 * Declares an RTP transmitter and the primary controller that owns it. The owner lists its
 * transmitters read-only, numbers new ones through NextRtpTransmitterID and exposes add and remove
 * commands. Each transmitter has an ID, an audio IP and a nullable port, and links back to its
 * owner.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.GUI.Interfaces;
using System.Collections.Generic;
using System.Windows.Input;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface IRtpTransmitterOwner : IPrimaryController, IIPv4Device
    {
        IList<IRtpTransmitter> RtpTransmitters { get; }
        int NextRtpTransmitterID();
        ICommand AddRtpTransmitterCommand { get; }
        ICommand RemoveRtpTransmitterCommand { get; }
    }

    public interface IRtpTransmitter : IEvvofenViewModelBase, IModelParser<Model.RtpTransmitter>, Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces.ICloneable<IRtpTransmitter>
    {
        int ID { get; set; }
        string AudioIP { get; set; }
        int? AudioPort { get; set; }
        IRtpTransmitterOwner Owner { get; }
    }
}
