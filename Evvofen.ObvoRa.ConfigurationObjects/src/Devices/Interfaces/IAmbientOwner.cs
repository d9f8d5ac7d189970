/*
 * Extends the audio zone contract with one ambient-noise control object, so any zone of this type
 * can also be handled through its Ambient property.
 */
using System.ComponentModel;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
	/// <summary>
	/// Contract for an audio zone that also carries ambient-noise control.
	/// </summary>
	public interface IAmbientOwner : IAudioZone, IZone, IEvvofenViewModelBase, INotifyPropertyChanged, IEditableObject, IDataErrorInfo, IModelParser<global::Evvofen.ObvoRa.Model.Zone>, ICloneable<IZone>
	{
        /// <summary>
        /// IAmbient in turn exposes its zone as ParentZone, typed as this interface.
        /// </summary>
        IAmbient Ambient { get; }
    }
}
