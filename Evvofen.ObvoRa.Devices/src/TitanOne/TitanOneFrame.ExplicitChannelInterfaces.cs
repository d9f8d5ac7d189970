/*
 * Explicit interface members on the nested TitanOne channel read ambient, delay and paging values
 * from the owning device and hand them back as plain numbers. The ambient and paging readers get
 * the owner's connection and fetch a model object at the channel's path. The gain range reader
 * goes through the owner's ambient cache instead. A null model or an empty nullable field turns
 * into a faulted result rather than a default zero. Several readers also write the value they
 * fetched into a channel property (DelayMs, LimitGainRange, ChannelLevel), so those properties
 * hold the last successful read.
 */
using ICSharpCode.SharpZipLib.Zip;
using Evvofen.ObvoRa.Devices.AlarmInputDevices;
using Evvofen.ObvoRa.Devices.Configuration.Channel;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Configuration.Fourteen47;
using Evvofen.ObvoRa.Devices.Configuration.Fourteen47.Models;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.TitanOne.Enumerations;
using Evvofen.ObvoRa.Devices.TitanOne.Messages;
using Evvofen.ObvoRa.Devices.TitanOne.Messages.Responses;
using Evvofen.ObvoRa.Devices.TitanOne.Model;
using Evvofen.ObvoRa.Devices.TitanOne.Model.MonitorTest;
using Evvofen.ObvoRa.Devices.UnavailableDevices;
using Evvofen.ObvoRa.Services.Contracts.Interfaces.Configuration;
using Evvofen.ObvoRa.Services.Contracts.Interfaces.Configuration.Inputs;
using Evvofen.ObvoRa.Services.Contracts.Interfaces.Configuration.Inputs.Alarm;
using Evvofen.ObvoRa.Services.Contracts.Interfaces.Configuration.Outputs;
using Evvofen.ObvoRa.Services.Contracts.Interfaces.Status;
using Evvofen.ObvoRa.Services.Contracts.Models;
using Evvofen.ObvoRa.Services.Helpers;
using Evvofen.ObvoRa.Services.Logging.Abstract;
using Evvofen.ObvoRa.Services.Route.Status;
using Evvofen.ObvoRa.Services.Route.Status.Interfaces;
using Evvofen.ObvoRa.Types;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Messages;
using Evvofen.Garrinor.I24.Utilities;
using Evvofen.Garrinor.Messages;
using Evvofen.Garrinor.Types;
using Evvofen.SSH.Wrapper;
using Evvofen.SSH.Wrapper.Types;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json;
using Renci.SshNet.Messages;
using Renci.SshNet.Messages.Authentication;
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.TitanOne
{
    /// <summary>
    /// Represents a framework TitanOne, including I24, and shared sections.
    /// </summary>
    public abstract partial class TitanOneFrame : IInputDevice<ILogicInputChannel>,
        IDevice,
        IInputDevice<ISupervisedLogicInputChannel>,
        IIednetDevice,
        IInputDevice<IMutableAuxInputChannel>,
        IRequiresInitialization,
        IDisposable,
        IAuthorizable,
        IFactoryResettable,
        IWebConfigurable,
        IRequiresMakePermanent,
        IDhcpEnabled
    {
        #region Nested Types

        /// <summary>
        /// Channel utilize the Titan One Device
        /// </summary>
        public partial class TitanOneChannel :
            ITitanOneChannel,
            IDelayableChannel,
            IAudioOutputChannel,
            IOutputChannel,
            IAmbientChannel,
            IBgmListenerChannel,
            IEQChannel,
            ISoundmaskingChannel,
            IMonitorableChannel,
            IPagingChannel
        {

            /// <summary>
            /// gets the current ambient meate source of the channel
            /// </summary>
            /// <returns></returns>
            async Task<double> IAmbientChannel.GetCurrentAmbientMeterSourceAsync()
            {
                // The connection is requested on every call and nothing is kept in this method,
                // unlike GetLimitGainRangeAsync, which passes through the owner's cache.
                var connection = await Owner.GetConnectionAsync().ConfigureAwait(false);
                var ambient = await connection.GetAsync<Model.AmbientChannel>(this.PathAmbientChannel).ConfigureAwait(false);
                // A null model and a model without CombinedRemoteReading both count as failure, so
                // a partial response never comes back as 0.
                if (ambient is null || !ambient.CombinedRemoteReading.HasValue)
                {
                    // Awaiting a task built by Task.FromException rethrows its exception, so the
                    // caller sees a plain Exception from this await.
                    return await Task.FromException<double>(new Exception("Could not get ambient channel")).ConfigureAwait(false);
                }
                else return ambient.CombinedRemoteReading.Value;
            }

            /// <summary>
            /// gets the threshold offset for the target ambient input channel. this is also the estimated foot
            /// print for the target talkback as well.
            /// </summary>
            /// <returns></returns>
            async Task<double> IAmbientChannel.GetThresholdOffsetAsync()
            {
                var connection = await Owner.GetConnectionAsync().ConfigureAwait(false);
                var ambient = await connection.GetAsync<Model.AmbientChannel>(this.PathAmbientChannel).ConfigureAwait(false);
                // The threshold offset is taken from CalculatedGain. As with the meter reading, a
                // missing object or value faults the call instead of returning 0.
                if (ambient is null || !ambient.CalculatedGain.HasValue)
                {
                    return await Task.FromException<double>(new Exception("Could not get ambient channel")).ConfigureAwait(false);
                }
                else return ambient.CalculatedGain.Value;
            }

            /// <summary>
            /// gets the delay dial of the DSP delay module associated with this channel.
            /// </summary>
            /// <returns></returns>
            async Task<int> IDelayableChannel.GetDelayAsync()
            {
                // An explicit interface member cannot be called by its simple name, so this call
                // goes to the class's own GetDelayAsync, which yields the delay module model. The
                // return line then stores Delay in DelayMs as it returns it.
                var module = await GetDelayAsync().ConfigureAwait(false);
                if (module is null || !module.Delay.HasValue)
                    throw new InvalidOperationException($"Could not find delay module");
                else return this.DelayMs = module.Delay.Value;
            }

            /// <summary>
            /// Reads the ambient channel's ReleaseLimit as the limit gain range and throws if the
            /// object or the value is missing.
            /// </summary>
            async Task<double> IAmbientChannel.GetLimitGainRangeAsync()
            {
                // Unlike the other readers, this one goes through Owner._ambientChannelCache and
                // passes the channel number as text, so channel 3 passes "3". A successful read
                // stores ReleaseLimit as a double in LimitGainRange before returning it.
                var ambientResponse = await Owner.GetCachedObjectAsync<Model.AmbientChannel>(Owner._ambientChannelCache, PathAmbientChannel, ChannelNumber.ToString()).ConfigureAwait(false);
                if (ambientResponse is null || !ambientResponse.ReleaseLimit.HasValue)
                    throw new Exception($"Could not get ambient channel");
                else
                    return LimitGainRange = (double)ambientResponse.ReleaseLimit;
            }

            /// <summary>
            /// gets the overall level of the paging channel and stores it as the channel level.
            /// </summary>
            /// <returns></returns>
            private async Task<double> GetChannelLevelAsync()
            {
                // Reads the paging model at PathPagingChannel and uses its OverallLevel as the
                // channel level.
                var connection = await Owner.GetConnectionAsync().ConfigureAwait(false);
                var paging = await connection.GetAsync<Model.PagingChannel>(this.PathPagingChannel).ConfigureAwait(false);
                if (paging is null || !paging.OverallLevel.HasValue)
                {
                    return await Task.FromException<double>(new Exception("Could not get paging channel object")).ConfigureAwait(false);
                }
                // ChannelLevel is updated only after a successful read, so a failed fetch leaves
                // the previous level unchanged.
                this.ChannelLevel = paging.OverallLevel.Value;
                return this.ChannelLevel;
            }
        }
        #endregion
    }
}
