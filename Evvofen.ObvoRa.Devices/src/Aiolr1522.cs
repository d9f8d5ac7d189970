/*
 * Drives a two-in, two-out networked audio device with four relays and four logic inputs. It
 * combines the Cobranet base class's SNMP access with HPI calls made through a local mixer. The
 * constructor builds fixed channel lists plus four transmitters and eight receivers. Each GPIO
 * method opens a mixer for the adapter found from IP, looks up the GPIO block and then a named
 * parameter, and marshals a four-byte buffer to or from unmanaged memory; relay and logic-input
 * reads write their results back into the cached channel objects. Subscribing to
 * LogicInputStateChanged starts a 250 ms polling loop that raises the event on changes, and
 * removing the last handler stops it through a shared semaphore.
 */
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.ASI;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Logging;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices
{
	public class Aiolr1522 : CobranetDevice<CobranetMib>,
		IInputDevice<Aiolr1522AudioInputChannel>,
		IRelayDevice<Aiolr1522RelayOutputChannel>,
		ILogicInputDevice<Aiolr1522LogicInputChannel>,
		IHasAudioOutputs<Aiolr1522AudioOutputChannel>
	{
        /// <summary>
        /// Compared with the value read over SNMP in VerifyDeviceTypeAsync; both IDs must match for
        /// the device to be accepted.
        /// </summary>
        public const int ManufacturerID = 22; // ASI
        public const int ProductID = 18; // AIO-LR1522

		/// <summary>
		/// Filled once in the constructor and never resized, so the indexers turn 1-based channel
		/// numbers into positions with number - 1; for example, channel 2 is _channels[1].
		/// </summary>
		private readonly List<Aiolr1522AudioOutputChannel> _channels = new List<Aiolr1522AudioOutputChannel>();
        private readonly List<Aiolr1522AudioInputChannel> _inputs = new List<Aiolr1522AudioInputChannel>();
        private readonly List<Aiolr1522LogicInputChannel> _logicInputs = new List<Aiolr1522LogicInputChannel>();
        private readonly List<Aiolr1522RelayOutputChannel> _relays = new List<Aiolr1522RelayOutputChannel>();

        public override CobranetModule CobranetModule { get; } = CobranetModule.CM2;
		/// <summary>
		/// Used as the element count sent to HPI and as the loop bound when building relay data;
		/// the data buffer is four bytes (the size of a uint), one byte per relay.
		/// </summary>
		public int NumberOfRelays { get; } = 4;

        public Aiolr1522()
        {
            _channels.Add(new Aiolr1522AudioOutputChannel(this, 1));
            _channels.Add(new Aiolr1522AudioOutputChannel(this, 2));
            _relays.Add(new Aiolr1522RelayOutputChannel(this, 1));
            _relays.Add(new Aiolr1522RelayOutputChannel(this, 2));
            _relays.Add(new Aiolr1522RelayOutputChannel(this, 3));
            _relays.Add(new Aiolr1522RelayOutputChannel(this, 4));
            _inputs.Add(new Aiolr1522AudioInputChannel(this, 1));
            _inputs.Add(new Aiolr1522AudioInputChannel(this, 2));
            _logicInputs.Add(new Aiolr1522LogicInputChannel(this, 1));
            _logicInputs.Add(new Aiolr1522LogicInputChannel(this, 2));
            _logicInputs.Add(new Aiolr1522LogicInputChannel(this, 3));
            _logicInputs.Add(new Aiolr1522LogicInputChannel(this, 4));

            var transmitters = new List<SnmpCobranetTransmitter>();

            // Transmitters and receivers are numbered from 1, so loop index i maps to number i +
            // 1.
            for (var i = 0; i < 4; ++i)
            {
                transmitters.Add(new SnmpCobranetTransmitter(this, i + 1));
            }

            this.transmitters = transmitters;

            var receivers = new List<SnmpCobranetReceiver>();

            for (var i = 0; i < 8; ++i)
            {
                receivers.Add(new SnmpCobranetReceiver(this, i + 1));
            }

            this.receivers = receivers;
		}

        private uint? _hpiAdapterIndex;
        /// <summary>
        /// Looked up on first access and cached. A null result is not cached, because ?? evaluates
        /// the lookup again while the field is null, so the search repeats until an adapter is
        /// found.
        /// </summary>
        internal uint? HpiAdapterIndex => _hpiAdapterIndex ?? (_hpiAdapterIndex = HpiSystem.FindAdapterIndex(IP));

		public async override Task<bool> VerifyDeviceTypeAsync()
		{
			// A mismatch of either ID returns false rather than throwing.
			var mfgId = (int)await Mib.ManufacturerID.GetAsync().ConfigureAwait(false);
			var productId = (int)await Mib.ProductID.GetAsync().ConfigureAwait(false);
			return mfgId == ManufacturerID && productId == ProductID;
		}

        public override Task<DeviceVersion> GetVersionAsync()
        {
            // Returns the Version property as it stands, without querying the device.
            return Task.FromResult(Version);
        }

        #region Input

		public IEnumerable<Aiolr1522AudioInputChannel> Inputs => _inputs;

		Aiolr1522AudioInputChannel IInputDevice<Aiolr1522AudioInputChannel>.this[int inputNumber]
		{
			get
			{
				// ElementAt maps inputNumber 1 to the first input; 0 or a number above 2 throws
				// ArgumentOutOfRangeException.
				return Inputs.ElementAt(inputNumber - 1);
			}
		}

		#endregion

		#region Gpio
        /// <summary>
        /// Cache of the last value read or written by the two methods below; setting it directly
        /// does not touch the device.
        /// </summary>
        public bool PullupResistor { get; set; }

        /// <summary>
        /// Reads the V/G Pin Function GPIO parameter and treats a nonzero first byte as enabled.
        /// The HPI steps are nested, so a failure at any of the three falls through to the
        /// exception at the end, and the using block disposes the mixer on every path.
        /// </summary>
        public async Task<bool> GetPullupResistorAsync()
		{
			using (var mixer = await HpiMixer.CreateAsync(HpiSystem.Handle, HpiAdapterIndex).ConfigureAwait(false))
			{
				uint gpioHandle;

				if (!Hpi.IsErrored("getting gpio block handle", Hpi_Pinvoke.HPI_Object_BlockHandle(mixer.Handle, (ushort)HpiObjectTypes.HPI_OBJ_GPIO, 0, 0, 0, Encoding.ASCII.GetBytes("GPIO"), out gpioHandle)))
				{
					uint valueHandle;

					if (!Hpi.IsErrored("getting V/G Pin Function parameter handle", Hpi_Pinvoke.HPI_Object_ParameterHandle(mixer.Handle, gpioHandle, Encoding.ASCII.GetBytes("V/G Pin Function"), out valueHandle)))
					{
						// One uint-sized element: size gives HPI the buffer length in bytes, and
						// count gives the number of values.
						var size = (UIntPtr)Marshal.SizeOf<uint>();
						var count = (UIntPtr)1;
						var data = new byte[Marshal.SizeOf<uint>()];
						var ptr = IntPtr.Zero;

						try
						{
							// Allocated inside the try so the finally frees it; FreeHGlobal does
							// nothing with IntPtr.Zero if the allocation never happened.
							ptr = Marshal.AllocHGlobal(Marshal.SizeOf<uint>());
							if (!Hpi.IsErrored("getting V/G Pin Function value", Hpi_Pinvoke.HPI_Object_GetValue(valueHandle, (uint)HpiGpioValue.HPI_GPIO_VALUE, count, ptr, size)))
							{
								Marshal.Copy(ptr, data, 0,(int) size);

								// Only the lowest-addressed byte is inspected; for example, data
								// {0x01,0,0,0} gives true and {0,0,0,0} gives false.
								return PullupResistor = data[0] > 0;
							}
						}
						finally
						{
							Marshal.FreeHGlobal(ptr);
						}
					}
				}
			}

			// Reached only when an HPI call reported an error, since every success path returns
			// before this point.
			throw new Exception("Error getting pullup resister from device.");
		}

        public async Task SetPullupResistorAsync(bool pullupResistor)
		{
			using (var mixer = await HpiMixer.CreateAsync(HpiSystem.Handle, HpiAdapterIndex).ConfigureAwait(false))
			{
                uint gpioHandle;

                if (!Hpi.IsErrored("getting gpio block handle", Hpi_Pinvoke.HPI_Object_BlockHandle(mixer.Handle, (ushort)HpiObjectTypes.HPI_OBJ_GPIO, 0, 0, 0, Encoding.ASCII.GetBytes("GPIO"), out gpioHandle)))
                {
                    uint valueHandle;

                    if (!Hpi.IsErrored("getting V/G Pin Function parameter handle", Hpi_Pinvoke.HPI_Object_ParameterHandle(mixer.Handle, gpioHandle, Encoding.ASCII.GetBytes("V/G Pin Function"), out valueHandle)))
                    {
                        var size = (UIntPtr)Marshal.SizeOf<uint>();
                        var count = (UIntPtr)1;
                        var data = new byte[Marshal.SizeOf<uint>()];
                        var ptr = IntPtr.Zero;

                        try
                        {
                            ptr = Marshal.AllocHGlobal(Marshal.SizeOf<uint>());
                            // Only the first byte carries the flag; the other three stay zero from
                            // the new array, and all four bytes are copied out.
                            data[0] = (byte)(pullupResistor ? 0x01 : 0x00);
                            Marshal.Copy(data, 0, ptr, (int)size);

                            if (!Hpi.IsErrored("getting V/G Pin Function value", Hpi_Pinvoke.HPI_Object_SetValue(valueHandle, (uint)HpiGpioValue.HPI_GPIO_VALUE, count, ptr, size)))
                            {
                                // The cached property changes only after the device accepts the
                                // value.
                                PullupResistor = pullupResistor;
                                return;
                            }
                        }
                        finally
                        {
                            Marshal.FreeHGlobal(ptr);
                        }
                    }
                }
            }

			throw new Exception("Error setting pullup resister from device.");
		}
		#endregion
        #region Output
        public IEnumerable<Aiolr1522AudioOutputChannel> Channels => _channels;

        public Aiolr1522AudioOutputChannel this[int channelNumber] => Channels.ElementAt(channelNumber - 1);
        #endregion

        #region Relay
        IEnumerable<Aiolr1522RelayOutputChannel> IHasRelays<Aiolr1522RelayOutputChannel>.Relays => _relays;

        Aiolr1522RelayOutputChannel IHasOutputs<Aiolr1522RelayOutputChannel>.this[int channelNumber] => _relays[channelNumber - 1];

		/// <summary>
		/// Builds one ASCII character per relay and writes all four with a single HPI set: 'T' for
		/// TurnOn, 'F' for any other command, and 'x' for relays with no entry in the dictionary.
		/// For example, {2: TurnOn, 4: TurnOff} sends "xTxF".
		/// </summary>
		public async Task ControlRelaysAsync(Dictionary<int, RelayCommand> relayCommands)
		{
			using (var mixer = await HpiMixer.CreateAsync(HpiSystem.Handle, HpiAdapterIndex).ConfigureAwait(false))
			{
				uint gpioHandle;

				if (!Hpi.IsErrored("getting gpio block handle", Hpi_Pinvoke.HPI_Object_BlockHandle(mixer.Handle, (ushort)HpiObjectTypes.HPI_OBJ_GPIO, 0, 0, 0, Encoding.ASCII.GetBytes("GPIO"), out gpioHandle)))
				{
					uint valueHandle;

					if (!Hpi.IsErrored("getting Outputs parameter handle", Hpi_Pinvoke.HPI_Object_ParameterHandle(mixer.Handle, gpioHandle, Encoding.ASCII.GetBytes("Outputs"), out valueHandle)))
					{
						var size = (UIntPtr)Marshal.SizeOf<uint>();
                        var count = (UIntPtr)NumberOfRelays;
						var data = new byte[Marshal.SizeOf<uint>()];
						var ptr = IntPtr.Zero;

						try
						{
                            for (var i = 0; i < NumberOfRelays; ++i)
                            {
                                if (relayCommands.TryGetValue(i + 1, out var command))
                                {
                                    data[i] = command == RelayCommand.TurnOn ? (byte)'T' : (byte)'F';
                                }
                                else
                                {
                                    data[i] = (byte)'x';
                                }
                            }

                            ptr = Marshal.AllocHGlobal(Marshal.SizeOf<uint>());
                            Marshal.Copy(data, 0, ptr, (int)size);

							if (!Hpi.IsErrored("setting relay value", Hpi_Pinvoke.HPI_Object_SetValue(valueHandle, (uint)HpiGpioValue.HPI_GPIO_OUTPUTS, count, ptr, size)))
							{
                                // Cached relay states are updated only for keys in the dictionary
                                // and only after success. A key outside 1..4 throws here, after
                                // the device has already been written.
                                relayCommands.ToList().ForEach(e => _relays[e.Key - 1].RelayState = e.Value == RelayCommand.TurnOn);
                                return;
							}
						}
						finally
						{
							Marshal.FreeHGlobal(ptr);
						}
					}
				}
			}

			throw new Exception("Error setting relay states from device.");
		}

		/// <summary>
		/// Reads the four-character Outputs string and reports true where a character is 'T'; any
		/// other character, such as 'F', gives false.
		/// </summary>
		public async Task<Dictionary<int, bool>> GetRelayStatesAsync(params int[] relayNumbers)
        {
			var relayStates = new Dictionary<int, bool>();
			using (var mixer = await HpiMixer.CreateAsync(HpiSystem.Handle, HpiAdapterIndex).ConfigureAwait(false))
			{
				uint gpioHandle;

				if (!Hpi.IsErrored("getting gpio block handle", Hpi_Pinvoke.HPI_Object_BlockHandle(mixer.Handle, (ushort)HpiObjectTypes.HPI_OBJ_GPIO, 0, 0, 0, Encoding.ASCII.GetBytes("GPIO"), out gpioHandle)))
				{
					uint valueHandle;

					if (!Hpi.IsErrored("getting Outputs parameter handle", Hpi_Pinvoke.HPI_Object_ParameterHandle(mixer.Handle, gpioHandle, Encoding.ASCII.GetBytes("Outputs"), out valueHandle)))
					{
						var size = (UIntPtr)Marshal.SizeOf<uint>();
						var count = (UIntPtr)4;
						var data = new byte[Marshal.SizeOf<uint>()];
						var ptr = IntPtr.Zero;

						try
						{
							ptr = Marshal.AllocHGlobal(Marshal.SizeOf<uint>());
							if (!Hpi.IsErrored("getting relay value", Hpi_Pinvoke.HPI_Object_GetValue(valueHandle,
								(uint)HpiGpioValue.HPI_GPIO_OUTPUTS, count, ptr, size)))
							{
								Marshal.Copy(ptr, data, 0, 4);
								var chars = Encoding.ASCII.GetChars(data);
								foreach (var relayNumber in relayNumbers)
								{
									// Relay numbers are 1-based, and a number outside 1..4 throws
									// IndexOutOfRangeException on chars. Duplicate numbers
									// overwrite the same key.
									relayStates[relayNumber] = chars[relayNumber-1] == 'T';
									_relays[relayNumber-1].RelayState = relayStates[relayNumber];
								}
								return relayStates;
							}
						}
						finally
						{
							Marshal.FreeHGlobal(ptr);
						}
					}
				}
			}

			throw new Exception("Error getting relay states from device.");
        }
		#endregion

        #region Logic Input
        IEnumerable<Aiolr1522LogicInputChannel> IInputDevice<Aiolr1522LogicInputChannel>.Inputs => _logicInputs;

		Aiolr1522LogicInputChannel IInputDevice<Aiolr1522LogicInputChannel>.this[int inputNumber] => _logicInputs[inputNumber - 1];
		
		/// <summary>
		/// Stop signal shared by the event accessors and the polling task; null means no poller is
		/// running. Releasing it makes the loop's WaitAsync return true, which ends polling.
		/// </summary>
		SemaphoreSlim _logicPollingCanceller;

		/// <summary>
		/// Releases the semaphore so that a running poller's next wait succeeds and its loop exits.
		/// </summary>
		~Aiolr1522()
		{
			_logicPollingCanceller?.Release();
		}

		/// <summary>
		/// Follows the same read pattern as GetRelayStatesAsync, but on the Inputs parameter. Each
		/// requested input's state is also written to its cached channel, and the polling loop
		/// relies on this to refresh its baseline.
		/// </summary>
		public async Task<Dictionary<int, bool>> GetLogicInputStatesAsync(params int[] logicInputs)
		{
			var inputStates = new Dictionary<int, bool>();
			using (var mixer = await HpiMixer.CreateAsync(HpiSystem.Handle, HpiAdapterIndex).ConfigureAwait(false))
			{
				uint gpioHandle;

				if (!Hpi.IsErrored("getting gpio block handle", Hpi_Pinvoke.HPI_Object_BlockHandle(mixer.Handle, (ushort)HpiObjectTypes.HPI_OBJ_GPIO, 0, 0, 0, Encoding.ASCII.GetBytes("GPIO"), out gpioHandle)))
				{
					uint valueHandle;

					if (!Hpi.IsErrored("getting Inputs parameter handle", Hpi_Pinvoke.HPI_Object_ParameterHandle(mixer.Handle, gpioHandle, Encoding.ASCII.GetBytes("Inputs"), out valueHandle)))
					{
						var size = (UIntPtr)Marshal.SizeOf<uint>();
						var count = (UIntPtr)4;
						var data = new byte[Marshal.SizeOf<uint>()];
						var ptr = IntPtr.Zero;

						try
						{
							ptr = Marshal.AllocHGlobal(Marshal.SizeOf<uint>());
							if (!Hpi.IsErrored("getting logic in value", Hpi_Pinvoke.HPI_Object_GetValue(valueHandle,
								(uint)HpiGpioValue.HPI_GPIO_OUTPUTS, count, ptr, size)))
							{
								Marshal.Copy(ptr, data, 0, 4);
								var chars = Encoding.ASCII.GetChars(data);
								foreach (var logicInput in logicInputs)
								{
									inputStates[logicInput] = chars[logicInput - 1] == 'T';
								}
								// Iterates over the result keys, so only the requested inputs have
								// their cached state changed.
								inputStates.Keys.ToList().ForEach((i) =>
								{
									_logicInputs[i-1].State = inputStates[i];
								});
								return inputStates;
							}
						}
						finally
						{
							Marshal.FreeHGlobal(ptr);
						}
					}
				}
			}

			throw new Exception("Error getting relay states from device.");
		}

		/// <summary>
		/// Backing delegate for the custom event; when it becomes null in remove, polling stops.
		/// </summary>
		EventHandler<LogicInputStateChangedEventArgs> _logicInputStateChanged;

		public event EventHandler<LogicInputStateChangedEventArgs> LogicInputStateChanged
		{
			add
			{
				try
				{
					Logger.Verbose("Logic input listener added for device: {IpAddress}", Logger.LogParams(IP));

					// Only the first subscriber starts the poller; later subscribers just join the
					// delegate.
					if (_logicPollingCanceller == null)
					{
						_logicPollingCanceller = new SemaphoreSlim(0);

						// LongRunning gives the loop its own thread. Forget leaves the task
						// unobserved, so errors in each poll are caught and logged inside the
						// loop.
						Task.Factory.StartNew(async _ => {
							Logger.Verbose("Logic input polling started for device: {IpAddress}", Logger.LogParams(IP));
							// Captured locally because remove sets the field to null; the loop
							// must keep waiting on, and finally release, the same instance.
							var cts = _logicPollingCanceller;
							// The baseline comes from the cached channel states rather than a
							// fresh device read. The first poll therefore reports every input
							// whose cached value differs from the device.
							var curStates = _logicInputs.Select(e => e.State).ToList();

							// WaitAsync(250) returns false after 250 ms without a release, giving
							// one poll every quarter second; it returns true once remove or the
							// finalizer releases the semaphore.
							while (!await cts.WaitAsync(250).ConfigureAwait(false))
							{
								try
								{
									var states = await GetLogicInputStatesAsync(1, 2, 3, 4).ConfigureAwait(false);
									for (int i = 0; i < 4; ++i)
									{
										// states is keyed 1..4 while curStates is indexed 0..3,
										// hence the i + 1.
										if (curStates[i] != states[i + 1])
										{
											Logger.Verbose("Logic input state changed: {InputNumber} State {State}",
												Logger.LogParams(i + 1, states[i + 1]));
											_logicInputStateChanged?.Invoke(this, new LogicInputStateChangedEventArgs(i + 1, states[i + 1]));
										}
									}
									// Rebuilt from the channels, which GetLogicInputStatesAsync
									// has just updated, so each change is raised only once.
									curStates = _logicInputs.Select(e => e.State).ToList();
								}
								catch (Exception e)
								{
									Logger.Exception(e);
								}
							}

							// Restores the count taken by the final WaitAsync, leaving the
							// semaphore signalled.
							cts.Release();
							Logger.Verbose("Logic input polling stopped for device: {IpAddress}", Logger.LogParams(IP));
	                    }, TaskCreationOptions.LongRunning | TaskCreationOptions.DenyChildAttach).Forget();
					}

					// Added after the poller starts. If anything above throws, the catch removes
					// the handler so it is not left subscribed.
					_logicInputStateChanged += value;
				}
				catch (Exception e)
				{
					Logger.Exception(e);
					_logicInputStateChanged -= value;
				}
			}

			remove
			{
				try
				{
					Logger.Verbose("Logic input listener removed for device: {IpAddress}", Logger.LogParams(IP));
					_logicInputStateChanged -= value;
					// When the last handler is removed, the poller is signalled and the field is
					// cleared, so the next add starts a fresh poller.
					if (_logicInputStateChanged == null)
					{
						_logicPollingCanceller?.Release();
						_logicPollingCanceller = null;
					}
                }
				catch (Exception e)
				{
					Logger.Exception(e);
				}
			}
		}

        #endregion
    }
}
