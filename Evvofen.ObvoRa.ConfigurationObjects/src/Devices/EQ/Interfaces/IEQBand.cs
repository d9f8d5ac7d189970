/*
 * Defines one equalizer band as an editable view model. It supports BeginEdit, CancelEdit and
 * EndEdit transactions, per-property validation through IDataErrorInfo, change notification,
 * parsing from the model's EQBand, and cloning. Each optional filter parameter is nullable and
 * paired with a read-only Has flag. Type, Class and Slope each have a matching option list to
 * choose from.
 */
using System.Collections.Generic;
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
	public interface IEQBand : IEvvofenViewModelBase, INotifyPropertyChanged, IEditableObject, IDataErrorInfo, IModelParser<global::Evvofen.ObvoRa.Model.EQBand>,ICloneable<IEQBand>
	{
        IEQObject Owner { get; }
		int ID { get; }
        EQType Type { get; set; }
        IEnumerable<EQType> Types { get; }
        bool HasCenterFrequency { get; }
		int? CenterFrequency { get; set; }
        bool HasGain { get; }
		double? Gain { get; set; }
        bool HasBandwidth { get; }
		double? Bandwidth { get; set; }
        bool HasClass { get; }
		EQClass? Class { get; set; }
        /// <summary>
        /// The element type is nullable, so this option list can hold a null entry.
        /// </summary>
        IEnumerable<EQClass?> Classes { get; }
        bool HasSlope { get; }
		int? Slope { get; set; }
        IEnumerable<int> Slopes { get; }
        bool IsSelected { get; set; }
        bool IsEnabled { get; set; }
        void Merge(IEQBand eqBand);
        void Reset();
        void MergeFrom(IEQBand band);
	}
}
