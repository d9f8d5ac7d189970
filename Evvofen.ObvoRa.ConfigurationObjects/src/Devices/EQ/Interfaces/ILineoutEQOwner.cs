/*
 * An identified view model that exposes a single equalizer for its line output.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces
{
	public interface ILineoutEQOwner : IEvvofenViewModelBase
	{
        int ID { get; }
        IEQObject LineOutEQ { get; }
    }
}
