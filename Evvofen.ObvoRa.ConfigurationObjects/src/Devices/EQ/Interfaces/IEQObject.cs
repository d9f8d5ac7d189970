/*
 * Defines a whole equalizer as an editable, validated view model parsed from the model's EQ. It
 * holds an ordered list of bands plus a bypass switch and an overall gain. It also exposes three
 * back-references: the device that owns the audio zone, the EQ owner and the zone itself.
 */
using System.Collections.Generic;
using System.ComponentModel;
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
    public interface IEQObject : IEvvofenViewModelBase, INotifyPropertyChanged, IEditableObject, IDataErrorInfo, IModelParser<Model.EQ>, ICloneable<IEQObject>
	{
        IAudioZoneOwner EQDevice { get; }

        IList<IEQBand> Bands { get; set; }

        bool Bypass { get; set; }

        double Gain { get; set; }

        void Merge(IEQObject editEQ);

        IEQOwner Owner { get; }

        IAudioZone ZoneOwner { get; }

	    string Tag { get; set;}

        /// <summary>
        /// CanBypass and HasGain are read-only capability flags that sit beside the settable Bypass
        /// and Gain.
        /// </summary>
        bool CanBypass { get; }

        bool HasGain { get; }
    }
    
}
