using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Dsp;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Abstract;

namespace Evvofen.ObvoRa.Devices.NetworkAmplifiers
{
	/// <summary>
	/// Represents a BiAmp Network Amplifier NA1542.
	/// </summary>
	public class NA1542 : CobranetDevice<NA1542Mib>, IHasAudioOutputs<NA1542Channel>, IHasOutputs<NA1542Channel>
	{
		#region Constants

		public const int ManufacturerID = 22;
		/// <summary>
		/// Shares manufacturer ID 22 with OutboxX2, so the product ID alone identifies this model.
		/// </summary>
		public const int ProductID = 16;

		private const int NumberOfChannels = 2;

		private readonly List<NA1542Channel> channels = new List<NA1542Channel>(NumberOfChannels);

		#endregion Constants

		#region Properties

		/// <summary>
		/// Gets the Cobranet module version installed in the amplifier.
		/// </summary>
		/// <value>
		/// <c>CM2</c>.
		/// </value>
		public override CobranetModule CobranetModule { get; } = CobranetModule.CM2;

		#endregion Properties

		#region Public Methods

		/// <summary>
		/// Initializes a new instance of the <see cref="NA1542"/> class.
		/// </summary>
		public NA1542()
		{
			List<SnmpCobranetReceiver> receivers = new List<SnmpCobranetReceiver>();
			// Four receivers and four transmitters, numbered from 1 because the constructors are
			// given i + 1.
			for (int i = 0; i < 4; i++)
			{
				receivers.Add(new SnmpCobranetReceiver(this, i + 1));
			}
			this.receivers = receivers;
			List<SnmpCobranetTransmitter> transmitters = new List<SnmpCobranetTransmitter>();
			for (int i = 0; i < 4; i++)
			{
				transmitters.Add(new SnmpCobranetTransmitter(this, i + 1));
			}
			this.transmitters = transmitters;
		}

		public override Task<DeviceVersion> GetVersionAsync()
		{
			return Task.FromResult(Version);
		}

		#endregion Public Methods

		/// <summary>
		/// Gets a collection of IAudioOutputs in this Device
		/// </summary>
		public IEnumerable<NA1542Channel> Channels
		{
			get
			{
				// The lock makes sure concurrent first reads build the two channels only once; the
				// same list is returned afterwards.
				lock (channels)
				{
					if (channels.Count == 0)
					{
						channels.Add(new NA1542Channel(this, ChannelName.Channel1));
						channels.Add(new NA1542Channel(this, ChannelName.Channel2));
					}
					return channels;
				}
			}
		}

        /// <summary>
        /// Channel numbers start at 1; 0 or anything above 2 throws ArgumentOutOfRangeException
        /// from ElementAt.
        /// </summary>
        public NA1542Channel this[int channelNumber] => Channels.ElementAt(channelNumber - 1);

        /// <summary>
        /// Verify the Manufacturer ID and Product ID for the amplifier.
        /// </summary>
        /// <returns><c>true</c> if the manufacturer and product is NA1542.</returns>
        public override async Task<bool> VerifyDeviceTypeAsync()
        {
            Integer32 mfgid = await Mib.ManufacturerID.GetAsync().ConfigureAwait(false);
            int productid = (int)await Mib.ProductID.GetAsync().ConfigureAwait(false);
            // Both IDs have to match for the device to count as an NA1542.
            return (int)mfgid == ManufacturerID &&
            productid == ProductID;
        }

        /// <summary>
        /// Identifies a NA1542 channel. 
        /// </summary>
        public enum ChannelName
		{
			/// <summary>
			/// Indicates channel 1
			/// </summary>
			Channel1 = 1,
			/// <summary>
			/// Indicates channel 2
			/// </summary>
			Channel2 = 2,
		}
	}
}
