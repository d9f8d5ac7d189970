/*
 * Holds the backing values for the tone change's properties, where null means a value is unset;
 * the action uses Undefined for the same purpose.
 */
using System;
using System.Linq.Expressions;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using Evvofen.ObvoRa.Types;
using GalaSoft.MvvmLight.Command;

namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules
{
	partial class ToneChange
	{
		#region Set Up

		ToneChangeActions action;

		int? chimeID;
		bool? isEnabled;
		int? takeID;
		TimeSpan? time;
		int? toneID;
		int? zoneGroupID;

		#endregion // Set Up
	}
}
