/*
 * Copies the seven stored values between the view model and its data model. ApplyToModel writes
 * only the IDs, never the resolved objects. ParseModel assigns through the property setters, so
 * each ID setter's paired Set call runs as well.
 */
using System;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Types;


namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules
{
	using MToneChange = Model.ToneSchedules.ToneChange;

	partial class ToneChange
		: IModelParser<MToneChange>
	{
		public void ApplyToModel(MToneChange model)
		{
			model.Action = Action;
			model.ChimeID = ChimeID;
			model.IsEnabled = IsEnabled;
			model.TakeID = TakeID;
			model.Time = Time;
			model.ToneID = ToneID;
			model.ZoneGroupID = ZoneGroupID;
		}

		public void ParseModel(MToneChange model)
		{
			Action = model.Action;
			ChimeID = model.ChimeID;
			IsEnabled = model.IsEnabled;
			TakeID = model.TakeID;
			Time = model.Time;
			ToneID = model.ToneID;
			ZoneGroupID = model.ZoneGroupID;
		}
	}
}
