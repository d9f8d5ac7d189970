/*
 * Describes one amplifier card slot in a device. It can be cloned and parsed from the model's
 * AmpSlot.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
	public interface IAmpSlot : IEvvofenViewModelBase, IModelParser<global::Evvofen.ObvoRa.Model.AmpSlot>, ICloneable<IAmpSlot>
	{
        IAmpSlotOwner Owner { get; }
        /// <summary>
        /// SlotNumber, CardNumChannels and IsLineDriver are read-only; only BackupEnabled and
        /// AmpType can be set through this interface.
        /// </summary>
        int SlotNumber { get; }
        int CardNumChannels { get; }
        bool BackupEnabled { get; set; }
        bool IsLineDriver { get; }
        AmpTypes AmpType { get; set; }
    }
}
