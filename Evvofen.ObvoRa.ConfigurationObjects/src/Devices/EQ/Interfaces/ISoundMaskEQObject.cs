/*
 * Extends the equalizer contract for sound masking. It adds an enabled flag, a description, a
 * noise type and gain-ramp timing, and it parses from the model's SoundMaskEQ as well as from EQ.
 */
using System;
using System.ComponentModel;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces
{
	public interface ISoundMaskEQObject : IEQObject, IEvvofenViewModelBase, INotifyPropertyChanged, IEditableObject, IDataErrorInfo, IModelParser<Model.EQ>, ICloneable<IEQObject>, IModelParser<SoundMaskEQ>
	{
        /// <summary>
        /// This hides IEQObject.Owner with a different type. Because the two types differ, an
        /// implementing class must implement at least one of the two Owner properties explicitly.
        /// </summary>
        ISoundMaskEQOwner Owner { get; }
	    
        double? CurrentGainRamp { get; set; }
        
        DateTime? GainRampStart { get; set; }

        DateTime? GainRampEnd { get; set; }

        bool IsEnabled { get; set; }

        int NumberOfParametricBands { get; }

        string Description { get; set; }

        int? Index { get; }

        NoiseTypes? NoiseType { get; set; }
	}
}
