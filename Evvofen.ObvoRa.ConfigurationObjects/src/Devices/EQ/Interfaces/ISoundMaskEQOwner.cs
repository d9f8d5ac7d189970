/*
 * Extends an EQ owner with a separate sound-masking equalizer and its bands-per-channel count. It
 * also lists, for a given ID, the filter types allowed on that equalizer.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces
{
	public interface ISoundMaskEQOwner : IEQOwner , IEvvofenViewModelBase
	{
        ISoundMaskEQObject SoundMaskingEQ { get; }

        int SoundMaskingBandsPerChannel { get; }
        IEnumerable<EQType> GetPotentialSoundMaskEqTypes(int id);
	}
}
