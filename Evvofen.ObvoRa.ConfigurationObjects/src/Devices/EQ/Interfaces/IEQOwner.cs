/*
 * Describes something that holds one equalizer. It reports the band count and the type of the
 * first band, and for a given band ID it lists which filter types that band may take.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces
{
	public interface IEQOwner :  IEvvofenViewModelBase
	{
	    int ID { get; }
        IEQObject EQ { get; }
        IAudioZoneOwner Owner { get; }
        int EQBandCount { get; }
        /// <summary>
        /// This is nullable, so an owner can report no first-band type.
        /// </summary>
        EQType? FirstEQBandType { get; }
        IEnumerable<EQType> GetPotentialEqTypes(int bandId);
	}
}
