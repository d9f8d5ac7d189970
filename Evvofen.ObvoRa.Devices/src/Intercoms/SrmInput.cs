/*
 * Exposes one input of an Srm device as a background-music source, an input channel, a mic channel
 * and an aux channel. Routing requests go to the owner's IP address, and gain reads and writes go
 * through the owner's Mib gain collections, addressed by the input's position. Each cached level
 * property is updated only after its device call completes, so a failed call leaves the previous
 * value in place.
 */
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Evvofen.Garrinor.Messages.Objects.AnnouncementManager;
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Intercoms
{
	class SrmInput : IBgmSourceChannel<CobranetAudioSource>, IInputChannel, IMicInputChannel, IAuxInputChannel
	{
		#region Constructors

		internal SrmInput(Srm owner, Srm.Input input)
		{
			Owner = owner;
			Input = input;
		}

		#endregion    // Constructors

		#region Internal Properties

		private Srm.Input Input { get; }
		private Srm Owner { get; }

		#endregion    // Internal Properties

		/// <summary>
		/// Read from the owner on every use, so a change to the owner's address reaches the next
		/// request.
		/// </summary>
		private IPAddress IP => Owner.IP;

		#region IBgmSourceChannel Implementation	

		/// <summary>
		/// A CobraNet connection is chosen only when both bundle and channel are positive;
		/// otherwise RTP is used, and a null bundle or channel is sent as 0. For example, Bundle 5
		/// with Channel null gives RTP with port 5 and payload 0.
		/// </summary>
		public Task SourceBgmAudioAsync(CobranetAudioSource destination)
		{
			// The blocking send runs on the thread pool, and the exceptions below fault the
			// returned task rather than being thrown to the caller directly.
			return Task.Run(() =>
			{
				DigitalAudioConnectionRequest request = new DigitalAudioConnectionRequest
				{
					ResponseBehavior = Evvofen.Garrinor.Messages.ResponseBehaviors.ImmediateResponse,
					ConnectionType = destination.Bundle > 0 && destination.Channel > 0 ? DigitalAudioConnectionTypes.CobranetSource : DigitalAudioConnectionTypes.RtpSource,
					ConnectionID = 0xfffd,
					ChannelNumber = 1,
					BundleOrPortNumber = (UInt16)(destination.Bundle ?? default),
					CobranetChannelOrRtpPayload = (Byte)(destination.Channel ?? default),
					IONumber = 4,
					IsAllCall = true,
				};

				DigitalAudioConnectionRequestResponse response = request.Send(IP.ToString(), this);
				if (response == null)
				{
					throw new TimeoutException("No reply");
				}

				// Any nonzero status counts as a rejection.
				if (response.StatusCode > 0)
				{
					throw new Exception("Request was rejected");
				}
			});
		}

		#endregion    // IBgmSourceChannel Implementation

		#region IInputChannel Implementation

		/// <summary>
		/// The collections are indexed with InputNumber minus one; for example, Aux3 gives 3 and so
		/// reaches the third gain at index 2.
		/// </summary>
		public Int32 InputNumber
		{
			get
			{
				// MicB and Aux2 share input 2; every input not listed, including the first mic and
				// aux, maps to 1.
				switch (Input)
				{
					case Srm.Input.Intercom:
						return 0;
					case Srm.Input.MicB:
					case Srm.Input.Aux2:
						return 2;
					case Srm.Input.Aux3:
						return 3;
					case Srm.Input.Aux4:
						return 4;
					default:
						return 1;
				}
			}
		}
		#endregion    // IInputChannel Implementation

		#region IMicInputChannel Implementation

		public Double MicLevel { get; set; }

		public async Task SetMicLevelAsync(Double level)
		{
			if (Input == Srm.Input.Intercom)
			{
				// The intercom input has its own gain object, since its input number 0 would index
				// before the first mic gain.
				await Owner.Mib.IntercomMicGain.SetAsync((Gain)level).ConfigureAwait(false);
			}
			else
			{
				await Owner.Mib.MicGains.ElementAt(InputNumber - 1).SetAsync((Gain)level).ConfigureAwait(false);
			}

			// If the device write throws, this line is skipped and the cached level keeps its old
			// value.
			MicLevel = level;
		}

		public async Task<Double> GetMicLevelAsync()
		{
			Gain gain;

			if (Input == Srm.Input.Intercom)
			{
				gain = await Owner.Mib.IntercomMicGain.GetAsync().ConfigureAwait(false);
				MicLevel = (Double)gain;
			}
			else
			{
				// Indexes by the enum value rather than InputNumber as the setter does, so get and
				// set can address different gains.
				gain = await Owner.Mib.MicGains.ElementAt((Int32)Input - 1).GetAsync().ConfigureAwait(false);
				MicLevel = (Double)gain;
			}

			return MicLevel;
		}

		#endregion    // IMicInputChannel Implementation

		#region IAuxInputChannel Implementation

		public Double AuxLevel { get; set; }
		
		public async Task SetAuxLevelAsync(Double level)
		{
			// The intercom input gives InputNumber 0, so index -1 throws here.
			await Owner.Mib.AuxGains.ElementAt(InputNumber - 1).SetAsync((Gain)level).ConfigureAwait(false);
			AuxLevel = level;
		}

		public async Task<Double> GetAuxLevelAsync()
		{
			Gain gain = await Owner.Mib.AuxGains.ElementAt(InputNumber - 1).GetAsync().ConfigureAwait(false);
			// The cache is refreshed from the device and returned in one step.
			return AuxLevel = ((Double)gain);
		}

		#endregion // IAuxInputChannel Implementation
	}    // SrmInput
}
