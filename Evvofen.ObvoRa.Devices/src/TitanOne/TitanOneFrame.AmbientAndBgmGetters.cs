/*
 * Reads ambient settings, background-music level and equalization level for one channel of the
 * frame, and queues monitor feedback for it. The ambient getters fetch the per-channel ambient
 * object through the owner's cached lookup, keyed by channel number. The BGM and EQ getters ask
 * the owner's connection for the paging channel on every call. Each successful getter stores the
 * value in the channel's own property before returning it, so that property holds the last
 * successful read. SetupFeedback finds the monitor test already in the owner's cache and passes a
 * matching point to the owner's feedback queue.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

using Evvofen.ObvoRa.Common;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Configuration.Properties;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.Messaging;
using Evvofen.ObvoRa.Devices.TitanOne.Http;
using Evvofen.ObvoRa.Devices.TitanOne.Model;
using Evvofen.ObvoRa.Devices.TitanOne.Model.MonitorTest;
using Evvofen.ObvoRa.Devices.TitanOne.WebSocket;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.Serialization;

using static Evvofen.ObvoRa.Messaging.TPGMessaging;

namespace Evvofen.ObvoRa.Devices.TitanOne
{
    public abstract partial class TitanOneFrame : IInputDevice<ILogicInputChannel>, IDevice, IInputDevice<ISupervisedLogicInputChannel>, IIednetDevice, IInputDevice<IMutableAuxInputChannel>, IRequiresInitialization, IDisposable, IAuthorizable, IFactoryResettable, IWebConfigurable, IRequiresMakePermanent, IDhcpEnabled
    {
        public partial class TitanOneChannel : ITitanOneChannel, IDelayableChannel, IAudioOutputChannel, IOutputChannel, IAmbientChannel, IBgmListenerChannel, IEQChannel, ISoundmaskingChannel, IMonitorableChannel, IPagingChannel
        {
            #region IAmbientChannel Implementation
            /// <summary>
            /// See IAmbientChannel.GetAmbientAttackAsync()
            /// </summary>
            /// <returns></returns>
            public async Task<ushort> GetAmbientAttackAsync()
            {
                // The cache key is the channel number as a string, so channel 3 is looked up under
                // "3".
                var ambChannel = await Owner.GetCachedObjectAsync(Owner._ambientChannelCache, PathAmbientChannel, ChannelNumber.ToString()).ConfigureAwait(false);
                // A missing object and a missing attack time raise the same exception, so callers
                // cannot tell which one failed.
                if (ambChannel == null || ambChannel.AttackTime == null)
                    throw new Exception("Could not get ambient channel");
                // The cast narrows the stored value to ushort before it is kept in AttackSeconds.
                AttackSeconds = (ushort)ambChannel.AttackTime.Value;
                return AttackSeconds;
            }

            /// <summary>
            /// See IAmbientChannel.GetAmbientCalibrationAsync()
            /// </summary>
            /// <returns></returns>
            public async Task<byte> GetAmbientCalibrationAsync()
            {
                // This uses the same cached ambient object and key as the attack getter.
                var ambChannel = await Owner.GetCachedObjectAsync(Owner._ambientChannelCache, PathAmbientChannel, ChannelNumber.ToString()).ConfigureAwait(false);
                if (ambChannel == null || ambChannel.CalibrationConstant == null)
                    throw new Exception("Could not get ambient channel");
                // The cast narrows the stored value to byte before it is kept in
                // CalibrationConstant.
                CalibrationConstant = (byte)ambChannel.CalibrationConstant.Value;
                return CalibrationConstant;
            }
            #endregion //IAmbientChannel Implementation

            #region IBgmListenerChannel Implementation
            /// <summary>
            /// See IBgmListenerChannel.GetBgmLevelAsync
            /// </summary>
            /// <returns></returns>
            public async Task<double> GetBgmLevelAsync()
            {
                var connection = await Owner.GetConnectionAsync().ConfigureAwait(false);
                // This value is not cached, so every call sends a request for the paging channel
                // at PathPagingChannel.
                var pagingChannel = await connection.GetAsync<Evvofen.ObvoRa.Devices.TitanOne.Model.PagingChannel>(PathPagingChannel).ConfigureAwait(false);
                if (pagingChannel?.BgmLevel == null)
                {
                    // Awaiting a faulted task rethrows its exception, so the caller sees the same
                    // failure as a direct throw.
                    return await Task.FromException<double>(new Exception("Could not get paging channel")).ConfigureAwait(false);
                }
                BgmLevel = pagingChannel.BgmLevel.Value;
                return BgmLevel;
            }
            #endregion //IBgmListenerChannel Implementation

            #region IEQChannel Implementation
            /// <summary>
            /// See IEQChannel.GetEqualizationAsync()
            /// </summary>
            /// <returns></returns>
            public async Task<double> GetEqualizationAsync()
            {
                var connection = await Owner.GetConnectionAsync().ConfigureAwait(false);
                // The path is built inline from the channel number, so channel 2 requests
                // "/pagingChannels/2".
                var model = await connection.GetAsync<Evvofen.ObvoRa.Devices.TitanOne.Model.PagingChannel>($"/pagingChannels/{ChannelNumber}").ConfigureAwait(false);


                // Unlike the other getters, a missing level is not always a failure, and the
                // outcome depends on the connection's error text.
                if (model?.ChannelEqualizationLevel == null)
                {
                    // With no error text, the method returns 0.0 and EqualizationConstant is left
                    // unchanged. A non-empty error becomes the exception message.
                    if (string.IsNullOrEmpty(connection.Error))
                        return Task.FromResult(0.0).Result;
                    return await Task.FromException<double>(new Exception(connection.Error)).ConfigureAwait(false);
                }
                EqualizationConstant = model.ChannelEqualizationLevel.Value;
                return EqualizationConstant;
            }
            #endregion //IEQChannel Implementation

            #region IMonitorableChannel Implementation
            /// <summary>
            /// find the matching test point from the latest monitor test and 
            /// queue it for feedback later.
            /// </summary>
            /// <param name="point"></param>
            void SetupFeedback(MonitorPoint point)
            {
                // This takes the first cached entry of monitor-test type, so if several are
                // present only that first one is searched.
                var mon = Owner._cache.FirstOrDefault(c => c.Type == TitanOneConnection.TypeNames.MonitorTest);
                if (mon == null)
                    return;


                // The as-cast returns null for an entry tagged as a monitor test that is not a
                // MonitorTestModel, and the method then returns without queuing.
                var test = mon as MonitorTestModel;

                if (test == null)
                    return;

                if (test.MonitorPoints == null)
                    return;

                // A point matches only when its collector channel is this channel, its collector
                // is internal, and its measurement type equals the one mapped from the given
                // point. Find returns the first such point.
                var p = test.MonitorPoints.Find(tp =>
                    tp.CollectorChannel == ChannelNumber &&
                    tp.Collector == TestPoint.CollectorTypes.Internal &&
                    tp.MeasurementType == PointTypeToMeasurementType(point));

                // When no point matches, nothing is queued and the caller gets no signal.
                if (p != null)
                    Owner.QueueTestFeedback(this, p);
            }
            #endregion //IMonitorableChannel Implementation
        }
    }
}
