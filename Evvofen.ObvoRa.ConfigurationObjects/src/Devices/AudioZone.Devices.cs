/*
 * Decides, from the owning device's type and flags, which equalizer objects a zone exposes and
 * which filter types each EQ band may use. EQ, SoundMaskingEQ and LineOutEQ each build their
 * object on the first read for a qualifying owner, cache it in a field and return null for other
 * owners. EQBandCount and FirstEQBandType describe the band layout. GetPotentialEqTypes and
 * GetPotentialSoundMaskEqTypes list the types allowed per band id, so the id ranges there must
 * stay in step with the band counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;

using EQType = Evvofen.ObvoRa.Types.EQType;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
	public partial class AudioZone
	{
		#region Owner
		/// <summary>
		/// The as-cast gives null if the base owner is another type. Members below that read
		/// Owner.Type or its flags with no null check need an owner of this type.
		/// </summary>
		public IAudioZoneOwner Owner => base.Owner as IAudioZoneOwner;
		#endregion

		#region Implementation of IAudioZone
		/// <summary>
		/// A missing Type is compared as DeviceTypes.None, so the list lookup never sees null. The
		/// cached EQObject stays in _eq even while the owner doesn't qualify, and is returned again
		/// once it does.
		/// </summary>
		public IEQObject EQ => Owner.IsTitanPowerAmpUnit || Owner.IsDnaAmp || Owner.IsOutboxDerivative || new[]
			{
				DeviceTypes.AmplifierB140, DeviceTypes.AmplifierG15, DeviceTypes.WirelessMasterTransmitter, DeviceTypes.Nova4Amplifier, DeviceTypes.Nova2Amplifier, DeviceTypes.WirelessSlaveReceiver
			}.Contains(Owner.Type ?? DeviceTypes.None)
				? (_eq ?? (_eq = new EQObject(this)))
				: null;

		public ISoundMaskEQObject SoundMaskingEQ
		{
			get
			{
				// Built once, with the band count read at creation time and a starting gain of
				// -40.
				if (HasSoundMasking)
					return _soundMaskingEq ?? (_soundMaskingEq = new SoundMaskEQObject(this, SoundMaskingBandsPerChannel)
					{
						Gain = -40
					});

				return null;
			}
		}

		public IEQObject LineOutEQ
		{
			// Only the WirelessMasterTransmitter gets a second EQ, marked with the Tag "LineOut"
			// and cached apart from the main EQ.
			get { return Owner.Type==DeviceTypes.WirelessMasterTransmitter ? _lineoutEq ?? (_lineoutEq=new EQObject(this){Tag="LineOut"}) : null; }
		}


		public IEnumerable<EQType> GetPotentialSoundMaskEqTypes(int id)
		{

			// Ids 99 and 98 are special bands: 99 can be off or low-pass and 98 off or high-pass.
			// Every other id is fixed to parametric, with no None choice.
			if (id == 99)
			{
				yield return EQType.None;
				yield return EQType.AdvLowpass;
			}
			else if (id == 98)
			{
				yield return EQType.None;
				yield return EQType.AdvHighpass;
			}
			else
			{
				yield return EQType.AdvParametricEq;
			}
		}
		#endregion

		#region Implementation of ISoundMaskEQOwner
		public int SoundMaskingBandsPerChannel
		{
			get
			{
				// A null owner or an unlisted type gives 0 bands.
				switch (Owner?.Type)
				{
					case DeviceTypes.SurgeProtector:
					case DeviceTypes.Ambient:
					case DeviceTypes.Zonara250U:
					case DeviceTypes.Stadium70VPlus:
						return 18;
					case DeviceTypes.NA2I:
					case DeviceTypes.NA2IPD:
						return 30;
					case DeviceTypes.Multiconnection:
						return 30;
					case DeviceTypes.AmplifierB140:
					case DeviceTypes.AmplifierG15:
						return 18;
				}

				return 0;
			}
		}
		#endregion

		#region Implementation of IEQOwner
		public int EQBandCount
		{
			get
			{
				if (Owner != null)
				{
					// The Titan flag is tested before the type switch, so it wins over any type.
					// Stadium70VPlus breaks out of the switch to the flag tests, so one flagged as
					// an outbox derivative gets 10.
					if (Owner.IsTitanPowerAmpUnit)
						return 9;

					switch (Owner.Type)
					{
						case DeviceTypes.Stadium70VPlus:
							break;
						case DeviceTypes.AmplifierB140:
						case DeviceTypes.AmplifierG15:
							return 9;
						case DeviceTypes.Zonara250U:
							return 11;
						case DeviceTypes.Nova4Amplifier:
						case DeviceTypes.Nova2Amplifier:
							return 11;
					}

					if (Owner.IsDnaAmp)
						return 9;
					if (Owner.IsOutboxDerivative)
						return 10;
				}

				return 0;
			}
		}

		public EQType? FirstEQBandType
		{
			get
			{
				if (Owner != null)
				{
					if (Owner.IsTitanPowerAmpUnit)
						return EQType.AdvParametricEq;
					// B140 and G15 report no fixed first band type even though they have 9 bands.
					if (Owner.Type == DeviceTypes.AmplifierB140 || Owner.Type == DeviceTypes.AmplifierG15)
						return null;
					if (Owner.IsDnaAmp || Owner.Type == DeviceTypes.Nova4Amplifier || Owner.Type == DeviceTypes.Nova2Amplifier)
						return EQType.AdvParametricEq;
					if (Owner.IsOutboxDerivative)
						return EQType.AdvParametricEq;
				}

				return null;
			}
		}
		#endregion

		public IEnumerable<EQType> GetPotentialEqTypes(int id)
		{

			// With 11 bands, ids 1-9 are parametric, 10 low-pass and 11 high-pass. Band 1 can't be
			// turned off. For example, id 1 yields only AdvParametricEq, id 10 yields None and
			// AdvLowpass, and id 12 yields only None.
			if (Owner.Type == DeviceTypes.Zonara250U || Owner.Type == DeviceTypes.Nova4Amplifier || Owner.Type == DeviceTypes.Nova2Amplifier)
			{
				if (id != 1)
					yield return EQType.None;
				if (id <= 9)
					yield return EQType.AdvParametricEq;
				else if (id == 10)
					yield return EQType.AdvLowpass;
				else if (id == 11)
					yield return EQType.AdvHighpass;
			}
			else if (Owner.IsDnaAmp)
			{
				// The DNA layout matches EQBandCount's 9 bands: 1-7 parametric, 8 low-pass, 9
				// high-pass.
				if (id != 1)
					yield return EQType.None;
				if (id <= 7)
					yield return EQType.AdvParametricEq;
				else if (id == 8)
					yield return EQType.AdvLowpass;
				else if (id == 9)
					yield return EQType.AdvHighpass;
			}
			else if (Owner.IsOutboxDerivative || Owner.Type == DeviceTypes.WirelessSlaveReceiver || Owner.Type == DeviceTypes.WirelessMasterTransmitter)
			{
				// Ten-band layout: 1-8 parametric, 9 low-pass, 10 high-pass.
				if (id != 1)
					yield return EQType.None;
				if (id <= 8)
					yield return EQType.AdvParametricEq;
				else if (id == 9)
					yield return EQType.AdvLowpass;
				else if (id == 10)
					yield return EQType.AdvHighpass;
			}
			else if (Owner.IsTitanPowerAmpUnit)
			{
				// Every Titan band may take any of the five types, and every band except 1 may
				// also be None.
				if (id != 1)
					yield return EQType.None;
				yield return EQType.ChannelDelay;
				yield return EQType.AdvLowpass;
				yield return EQType.AdvHighpass;
				yield return EQType.AdvSixBandEq;
				yield return EQType.AdvParametricEq;

			}
			else if (Owner.Type == DeviceTypes.AmplifierB140 || Owner.Type == DeviceTypes.AmplifierG15)
			{
				// On these amplifiers every band, band 1 included, offers None plus the four
				// filter types.
				yield return EQType.None;
				yield return EQType.AdvLowpass;
				yield return EQType.AdvHighpass;
				yield return EQType.AdvSixBandEq;
				yield return EQType.AdvParametricEq;
			}
			else
			{
				// Other owners can only leave a band off.
				yield return EQType.None;
			}
		}
	}
}
