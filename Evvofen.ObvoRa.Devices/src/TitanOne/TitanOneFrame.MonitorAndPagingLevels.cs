using System;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.TitanOne.Model;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Dsp;

namespace Evvofen.ObvoRa.Devices.TitanOne
{
	/// <summary>
	/// Responsible for handling commands between the iedium component and the TITAN One device 
	/// It also serves as the point of entry for data requests (commands, monitor, faults, etc...) into the TITAN One component from other components in the ObvoRa ecosphere.  
	/// </summary>
	public abstract partial class TitanOneFrame : IInputDevice<ILogicInputChannel>, IDevice, IInputDevice<ISupervisedLogicInputChannel>,
		IIednetDevice, IInputDevice<IMutableAuxInputChannel>, IRequiresInitialization, IDisposable, IAuthorizable,
		IFactoryResettable, IWebConfigurable, IRequiresMakePermanent, IDhcpEnabled
	{
		public partial class TitanOneChannel : ITitanOneChannel, IDelayableChannel, IAudioOutputChannel, IOutputChannel,
			IAmbientChannel, IBgmListenerChannel, IEQChannel, ISoundmaskingChannel, IMonitorableChannel, IPagingChannel
		{
			public async Task<double> GetMonitorPointLevelAsync(MonitorPoint point)
			{
				var tests = await Owner.GetCachedTestPointsAsync().ConfigureAwait(false);
				// Only the first cached test point whose channel number matches is used; a channel
				// with no entry fails before any request is sent.
				var test = tests.Find(m => m.ChannelNumber == ChannelNumber);
				if (test == null)
				{
					throw new InvalidOperationException("Could not find point");
				}

				var ws = await Owner.GetConnectionAsync().ConfigureAwait(false);
				var testPoint = await ws.GetAsync<Model.MonitorTest.MonitorPoint>("/test/monitor").ConfigureAwait(false);
				// The monitor is only switched when the device's current point differs from this
				// channel's test point; a null reply from the device counts as different and also
				// triggers the switch.
				if (testPoint?.PointId != test.Id)
				{
					await SetMonitorPointAsync(point).ConfigureAwait(false);
				}

				var meters = await Owner.GetCachedMetersAsync().ConfigureAwait(false);
				// The meter is looked up by its full block path name, so it must match the
				// device's naming exactly.
				var meter = meters.Find(m => m.Name == "Block Main.Test Processing.Monitor Meter");
				if (meter == null)
				{
					return await Task.FromException<double>(new InvalidOperationException("Could not find monitor meter"))
						.ConfigureAwait(false);
				}

				var m2 = await ws.GetAsync<Meter>($"/dsp/meters/{meter.Id}").ConfigureAwait(false);
				// A null meter or null value becomes a faulted task rather than a default of zero.
				return m2?.Value ??
				       await Task.FromException<double>(new InvalidOperationException("Could not get monitor meter")).ConfigureAwait(false);
			}

			public async Task<double> GetChannelOverallLevelAsync()
			{
				var ws = await Owner.GetConnectionAsync().ConfigureAwait(false);
				// The overall gain is found by module name with the channel number inserted, for
				// example channel 3 gives "Chan Proc 3.Overall Level", and is read by its id.
				var gain = (await Owner.GetCachedGainsAsync().ConfigureAwait(false)).Find(g => g.Name == $"Chan Proc {ChannelNumber}.Overall Level");
				var ch = await ws.GetAsync<GainModule>($"/dsp/gains/{gain.Id}").ConfigureAwait(false);
				if (ch?.Gain == null)
				{
					return await Task.FromException<double>(new Exception("Could not get overall gain")).ConfigureAwait(false);
				}

				return ch.Gain.Value;
			}

			public async Task<double> GetPagingLevelAsync()
			{
				var ws = await Owner.GetConnectionAsync().ConfigureAwait(false);
				var pm = await ws.GetAsync<PagingChannel>(PathPagingChannel).ConfigureAwait(false);
				if (pm?.PageLevel == null)
				{
					return await Task.FromException<double>(new Exception("Could not get page gain object")).ConfigureAwait(false);
				}

				// The value read is also stored in PagingLevel, so a successful read refreshes the
				// cached level.
				return PagingLevel = pm.PageLevel.Value;
			}
		}
	}
}
