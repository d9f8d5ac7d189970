/*
 * Describes an external zone record as an editable, validated, cloneable view model parsed from
 * the model's External8000Zone. It has a settable ID, an optional entry code and node ID, and a
 * read-only Number.
 */
using System;
using System.ComponentModel;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.GUI.Interfaces;

using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface IExt8000Zone : IEvvofenViewModelBase, INotifyPropertyChanged, IEditableObject, IDataErrorInfo, IModelParser<External8000Zone>, ICloneable<IExt8000Zone>
    {
        int ID { get; set; }

        int? EntryCode { get; set; }

        int? NodeID { get; set; }

        int Number { get; }

    }
}
