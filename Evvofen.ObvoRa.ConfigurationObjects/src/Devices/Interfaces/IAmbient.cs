/*
 * Holds a zone's ambient-noise settings as an editable, validated view model parsed from the
 * model's Ambient. It records which noise sensor device and sensor IDs feed the zone, the mode,
 * and optional slaving to another device and zone. It also carries nullable tuning values for
 * scaling, calibration, attack, release, sensor threshold and the gain-range limit.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
	public interface IAmbient : IModelParser<global::Evvofen.ObvoRa.Model.Devices.Ambient>, IEvvofenViewModelBase, INotifyPropertyChanged, IEditableObject, IDataErrorInfo
	{
		/// <summary>
		/// Each link is held twice, as a nullable ID and as an object reference, both settable. The
		/// same pairing is used for SlaveDeviceID with SlaveDevice and for SlaveZoneID with
		/// SlaveZone.
		/// </summary>
		int? NoiseSensorDeviceID { get; set; }

        IDevice NoiseSensorDevice { get; set; }

        IList<int> NoiseSensorIDs { get; set; }

        IAmbientOwner ParentZone { get; }

        IZoneOwner Owner { get; }

        IEnumerable<INoiseSensor> NoiseSensors { get; }

        AmbientMode Mode { get; set; }

        int? SlaveDeviceID { get; set; }

        IZoneOwner SlaveDevice { get; set; }

        IAmbientOwner SlaveZone { get; set; }

        int? SlaveZoneID { get; set; }
        double? ScalingConstant { get; set; }

        ushort? CalibrationConstant { get; set; }

        ushort? AttackSeconds { get; set; }

        ushort? ReleaseSeconds { get; set; }

        ushort? SensorThreshold { get; set; }

        ushort? LimitGainRange { get; set; }

        void Merge(IAmbient ambient);
        bool CanSlave { get; }

	}
}
