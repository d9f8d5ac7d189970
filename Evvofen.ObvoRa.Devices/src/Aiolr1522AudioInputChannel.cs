/*
 * Controls one numbered microphone input of an Aiolr1522 through the HPI mixer, and routes it to
 * CobraNet through the owner's transmitters. Each level or phantom-power call opens a new mixer
 * and a microphone-source control. It checks ErrorCode after creating the control and again after
 * the operation, and logs a warning on failure rather than throwing. MicLevel and
 * PhantomPowerEnabled hold the last value the hardware accepted or reported.
 * SetPhantomPowerEnabledAsync checks the held MicLevel, so a level that was never set or read
 * stays at its default of 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.ASI;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Logging;
using static Evvofen.ObvoRa.Logging.Logger;

namespace Evvofen.ObvoRa.Devices
{
	public class Aiolr1522AudioInputChannel : IPhantomPowerMicInputChannel, IBgmSourceChannel<CobranetAudioSource>
	{
		/// <summary>
		/// InputNumber is one-based: every HPI control here uses node index InputNumber - 1, so
		/// input 1 maps to index 0.
		/// </summary>
		public Aiolr1522AudioInputChannel(Aiolr1522 owner, int inputNumber)
		{
			Owner = owner;
			InputNumber = inputNumber;
		}

		private Aiolr1522 Owner { get; }

		/// <summary>
		/// Sets the bundle on the first transmitter, then maps the destination channel to this
		/// input number. A missing Bundle or Channel is sent as the type's default value.
		/// </summary>
		public async Task SourceBgmAudioAsync(CobranetAudioSource destination)
		{
			await Owner.Transmitters.First()
				.SetBundleAsync(destination.Bundle.GetValueOrDefault())
				.ConfigureAwait(false);

			await Owner.Transmitters.First()
				.SetSubMapAsync(destination.Channel.GetValueOrDefault(), (CobranetAudioTransmittingChannel)InputNumber)
				.ConfigureAwait(false);
		}

		public int InputNumber { get; }
		public double MicLevel { get; set; }

		/// <summary>
		/// MicLevel changes only when both the control lookup and the gain write report ErrorCode
		/// 0.
		/// </summary>
		public async Task SetMicLevelAsync(double level)
		{
			using (var mixer = await HpiMixer.CreateAsync(HpiSystem.Handle, Owner.HpiAdapterIndex).ConfigureAwait(false))
			using (var mixerControl = new HpiMixerControl(
				       mixer,
				       HPI_SOURCENODES.HPI_SOURCENODE_MICROPHONE,
				       (ushort)(InputNumber - 1),
				       HPI_DESTNODES.HPI_DESTNODE_NONE,
				       0,
				       HPI_CONTROLS.HPI_CONTROL_LEVEL))
			{
				if (mixerControl.ErrorCode == 0)
				{
					// The level is scaled by 100 and truncated to short, then sent to both sides
					// of the pair. For example, -12.5 becomes -1250 and -12.345 becomes -1234.
					await mixerControl.LevelSetGainAsync(new Tuple<short, short>((short)(level * 100), (short)(level * 100)))
						.ConfigureAwait(false);

					if (mixerControl.ErrorCode == 0)
					{
						MicLevel = level;
					}
					else
					{
						Warning("Error setting level on {device} channel {channelNumber}. Error = {error}",
							LogParams(Owner, InputNumber, Hpi.HPI_GetErrorText(mixerControl.ErrorCode)));
					}
				}
				else
				{
					Warning("Error getting mixer control. Error = {error}",
						LogParams(Hpi.HPI_GetErrorText(mixerControl.ErrorCode)));
				}
			}
		}

		public async Task<double> GetMicLevelAsync()
		{
			using (var mixer = await HpiMixer.CreateAsync(HpiSystem.Handle, Owner.HpiAdapterIndex).ConfigureAwait(false))
			using (var mixerControl = new HpiMixerControl(
				       mixer,
				       HPI_SOURCENODES.HPI_SOURCENODE_MICROPHONE,
				       (ushort)(InputNumber - 1),
				       HPI_DESTNODES.HPI_DESTNODE_NONE,
				       0,
				       HPI_CONTROLS.HPI_CONTROL_LEVEL))
			{
				if (mixerControl.ErrorCode == 0)
				{
					var levels = mixerControl.LevelGetGain();

					if (mixerControl.ErrorCode == 0)
					{
						// Only the first value of the gain pair is read back, divided by 100, so
						// -1250 returns -12.5.
						MicLevel = levels.Item1 / 100.0;
					}
					else
					{
						Warning("Error setting level on {device} channel {channelNumber}. Error = {error}",
							LogParams(Owner, InputNumber, Hpi.HPI_GetErrorText(mixerControl.ErrorCode)));
					}
				}
				else
				{
					Warning("Error getting mixer control. Error = {error}",
						LogParams(Hpi.HPI_GetErrorText(mixerControl.ErrorCode)));
				}

				// On any failure this returns the earlier held MicLevel, not a value read from the
				// hardware.
				return MicLevel;
			}
		}

		public bool PhantomPowerEnabled { get; set; }

		public async Task SetPhantomPowerEnabledAsync(bool enabled)
		{
			// Only enabling is guarded, using the held level. A MicLevel of -3 throws, while -4 or
			// lower is allowed, and disabling always goes ahead.
			if (enabled && MicLevel > -4)
				throw new InvalidOperationException("Cannot set phantom power when gain is greater than -4dB");

			using (var mixer = await HpiMixer.CreateAsync(HpiSystem.Handle, Owner.HpiAdapterIndex).ConfigureAwait(false))
			using (var mixerControl = new HpiMixerControl(
				       mixer,
				       HPI_SOURCENODES.HPI_SOURCENODE_MICROPHONE,
				       (ushort)(InputNumber - 1),
				       HPI_DESTNODES.HPI_DESTNODE_NONE,
				       0,
				       HPI_CONTROLS.HPI_CONTROL_MICROPHONE))
			{
				if (mixerControl.ErrorCode == 0)
				{
					await mixerControl.SetPhantomPowerEnabledAsync(enabled).ConfigureAwait(false);

					if (mixerControl.ErrorCode == 0)
					{
						PhantomPowerEnabled = enabled;
					}
					else
					{
						Warning("Error setting phantom power enabled on {device} input {inputNumber}. Error = {error}",
							LogParams(Owner, InputNumber, Hpi.HPI_GetErrorText(mixerControl.ErrorCode)));
					}
				}
				else
				{
					Warning("Error getting mixer control. Error = {error}",
						LogParams(Hpi.HPI_GetErrorText(mixerControl.ErrorCode)));
				}
			}
		}

		public async Task<bool> GetPhantomPowerEnabledAsync()
		{
			using (var mixer = await HpiMixer.CreateAsync(HpiSystem.Handle, Owner.HpiAdapterIndex).ConfigureAwait(false))
			using (var mixerControl = new HpiMixerControl(
				       mixer,
				       HPI_SOURCENODES.HPI_SOURCENODE_MICROPHONE,
				       (ushort)(InputNumber - 1),
				       HPI_DESTNODES.HPI_DESTNODE_NONE,
				       0,
				       HPI_CONTROLS.HPI_CONTROL_MICROPHONE))
			{
				if (mixerControl.ErrorCode == 0)
				{
					var phantomPowerEnabled = await mixerControl.GetPhantomPowerEnabledAsync().ConfigureAwait(false);

					if (mixerControl.ErrorCode == 0)
					{
						PhantomPowerEnabled = phantomPowerEnabled;
					}
					else
					{
						Warning("Error setting phantom power enabled on {device} input {inputNumber}. Error = {error}",
							LogParams(Owner, InputNumber, Hpi.HPI_GetErrorText(mixerControl.ErrorCode)));
					}
				}
				else
				{
					Warning("Error getting mixer control. Error = {error}",
						LogParams(Hpi.HPI_GetErrorText(mixerControl.ErrorCode)));
				}

				// As with the level getter, a failed read returns the last held value.
				return PhantomPowerEnabled;
			}
		}
	}
}
