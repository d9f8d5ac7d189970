/*
 * Describes an adjustable level with a read-only minimum and maximum and a settable current value.
 * It also has a settable list of available boosts and the current boost, a name and an enabled
 * flag.
 */
using System;
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;


namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
	public interface ILevel : IEvvofenViewModelBase, IModelParser<global::Evvofen.ObvoRa.Model.Level>, ICloneable<ILevel>
	{
	    int Minimum { get; }
        int Maximum { get; }
        int CurrentValue { get; set; }
        ILevelOwner Owner { get; }

        IEnumerable<int> AvailableBoosts { get; set; }
        int CurrentBoost { get; set; }
        string Name { get; set; }
        bool IsEnabled { get; set; }
    }
}
