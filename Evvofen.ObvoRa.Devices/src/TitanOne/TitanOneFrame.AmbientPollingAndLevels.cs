/*
 * Reads and writes one channel's ambient-compensation settings, paging levels and delay on a
 * TitanOne frame, and polls its sensor, program and output levels in the background. Each ambient
 * setter takes the channel's record from the frame's shared ambient cache, changes one field, and
 * posts the whole record to the channel's ambient path over the frame's connection. It copies the
 * value into a local property only when the post succeeds. Paging setters post a new record
 * holding just the id and one field, then clear the paging cache. Getters read through the same
 * caches. ToSensorConfig turns sensor descriptors into config strings, and the polling loop parses
 * those strings back with two regexes.
 */
#nullable enable


using Evvofen.ObvoRa.Devices.Configuration.Channels;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.TitanOne.Model;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Dsp;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;


namespace Evvofen.ObvoRa.Devices.TitanOne
{
    public abstract partial class TitanOneFrame : IInputDevice<ILogicInputChannel>, IDevice, IInputDevice<ISupervisedLogicInputChannel>, IIednetDevice, IInputDevice<IMutableAuxInputChannel>, IRequiresInitialization, IDisposable, IAuthorizable, IFactoryResettable, IWebConfigurable, IRequiresMakePermanent, IDhcpEnabled
    {
        public partial class TitanOneChannel : ITitanOneChannel, IDelayableChannel, IAudioOutputChannel, IOutputChannel, IAmbientChannel, IBgmListenerChannel, IEQChannel, ISoundmaskingChannel, IMonitorableChannel, IPagingChannel
        {
            /// <summary>
            /// Sets the attack time and also switches compensation speed to UserDefined, so both go
            /// out in one post. On success AttackSeconds is updated and the cache is left as it is.
            /// On a failed post the ambient cache is cleared before the exception is thrown.
            /// </summary>
            public async Task SetAttackSecondsAsync(ushort attackSeconds)
            {
                var channel =
                    await this.Owner
                    .GetCachedObjectAsync<AmbientChannel>(this.Owner._ambientChannelCache, this.PathAmbientChannel, this.ChannelNumber.ToString()).ConfigureAwait(false);

                if (channel == null)
                {
                    throw new Exception("Could not get ambient channel");
                }

                // The speed mode is set before the time so the posted record carries the
                // user-defined mode along with the new value.
                channel.CompensationSpeed = AmbientCompensationSpeed.UserDefined;
                channel.AttackTime = attackSeconds;
                if (await (await this.Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync(this.PathAmbientChannel, channel).ConfigureAwait(false))
                {
                    AttackSeconds = attackSeconds;
                }
                else
                {
                    ClearMemoryCache(this.Owner._ambientChannelCache);
                    throw new Exception("Could not set scaling constant");
                }

            }

            /// <summary>
            /// Reads through the ambient cache and returns 0 when the record has no attack time. A
            /// null record is not checked here, unlike in the setter.
            /// </summary>
            public async Task<ushort> GetAttackSecondsAsync()
            {
                var channel = await this.Owner
                    .GetCachedObjectAsync<AmbientChannel>(this.Owner._ambientChannelCache, path: this.PathAmbientChannel, key: this.ChannelNumber.ToString()).ConfigureAwait(false);
                return (ushort)(channel.AttackTime ?? 0);
            }

            /// <summary>
            /// Same steps as SetAttackSecondsAsync, but for the release time: it forces UserDefined
            /// speed, posts the full record, and clears the ambient cache if the post fails.
            /// </summary>
            public async Task SetReleaseSecondsAsync(ushort releaseSeconds)
            {
                var channel =
                    await this.Owner
                        .GetCachedObjectAsync<AmbientChannel>(this.Owner._ambientChannelCache, this.PathAmbientChannel, this.ChannelNumber.ToString()).ConfigureAwait(false);

                if (channel == null)
                {
                    throw new Exception("Could not get ambient channel");
                }

                channel.CompensationSpeed = AmbientCompensationSpeed.UserDefined;
                channel.ReleaseTime = releaseSeconds;
                if (await (await this.Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync(this.PathAmbientChannel, channel).ConfigureAwait(false))
                {
                    ReleaseSeconds = releaseSeconds;
                }
                else
                {
                    ClearMemoryCache(this.Owner._ambientChannelCache);
                    throw new Exception("Could not set scaling constant");
                }
            }

            /// <summary>
            /// Returns 0 when the cached record carries no release time.
            /// </summary>
            public async Task<ushort> GetReleaseSecondsAsync()
            {
                var channel = await this.Owner
                    .GetCachedObjectAsync<AmbientChannel>(this.Owner._ambientChannelCache, path: this.PathAmbientChannel, key: this.ChannelNumber.ToString()).ConfigureAwait(false);
                return (ushort)(channel.ReleaseTime ?? 0);
            }

            /// <summary>
            /// Changes only RemoteThreshold and leaves the compensation speed mode as it is, unlike
            /// the attack and release setters.
            /// </summary>
            public async Task SetSensorThresholdAsync(byte sensorThreshold)
            {
                var channel =
                    await this.Owner
                    .GetCachedObjectAsync<AmbientChannel>(this.Owner._ambientChannelCache, this.PathAmbientChannel, this.ChannelNumber.ToString()).ConfigureAwait(false);

                if (channel == null)
                {
                    throw new Exception("Could not get ambient channel");
                }
                channel.RemoteThreshold = sensorThreshold;

                if (await (await this.Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync(this.PathAmbientChannel, channel).ConfigureAwait(false))
                {
                    SensorThreshold = sensorThreshold;
                }
                else
                {
                    ClearMemoryCache(this.Owner._ambientChannelCache);
                    throw new Exception("Could not set scaling constant");
                }
            }

            /// <summary>
            /// A missing threshold reads as 0. The value is narrowed to a byte to match the
            /// setter's parameter type.
            /// </summary>
            public async Task<byte> GetSensorThresholdAsync()
            {
               var channel = await this.Owner
                    .GetCachedObjectAsync<AmbientChannel>(this.Owner._ambientChannelCache, path: this.PathAmbientChannel, key: this.ChannelNumber.ToString()).ConfigureAwait(false);
                return (byte)(channel.RemoteThreshold ?? 0);
            }

            /// <summary>
            /// Writes MaxGain on the cached ambient record and posts it. LimitGainRange is updated
            /// only after the post succeeds.
            /// </summary>
            public async Task SetLimitGainRangeAsync(double limitGainRange)
            {
                var channel = await this.Owner
                    .GetCachedObjectAsync<AmbientChannel>(this.Owner._ambientChannelCache, this.PathAmbientChannel, this.ChannelNumber.ToString()).ConfigureAwait(false);

                if (channel == null)
                {
                    throw new Exception("Could not get ambient channel");
                }
                channel.MaxGain = limitGainRange;

                if (await (await this.Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync(this.PathAmbientChannel, channel).ConfigureAwait(false))
                {
                    LimitGainRange = limitGainRange;
                }
                else
                {
                    throw new Exception("Could not set scaling constant");
                }
            }

            public async Task<double> GetLimitGainRangeAsync()
            {
                var channel = await this.Owner
                    .GetCachedObjectAsync<AmbientChannel>(this.Owner._ambientChannelCache, path: this.PathAmbientChannel, key: this.ChannelNumber.ToString()).ConfigureAwait(false);
                return (double)(channel.MaxGain ?? 0);
            }

            /// <summary>
            /// Matches the gain module that belongs to this channel's masking-noise level by its
            /// full name, which includes the channel number.
            /// </summary>
            private bool FilterNoiseModule(GainModule g) => g.Name == $"Chan Proc {ChannelNumber}.Masking Noise.NoiseLevel";


            /// <summary>
            /// Turns a sensor descriptor into the config text the device stores. A local sensor
            /// with the same id as this channel gives an empty string. Other local sensors give
            /// "HW, &lt;slot&gt;&lt;side&gt;". Remote sensors give a "ZOP, ..." string with the IP
            /// address and sensor id. Any other descriptor type gives null.
            /// </summary>
            private string ToSensorConfig(IAmbientSensorDescriptor sensor)
            {
                switch (sensor)
                {
                    case LocalAmbientSensor local:
                        if (local.SensorId == this.ChannelNumber)
                        {
                            return "";
                        }

                        // Two sensors share each card slot, odd ids on side A and even ids on side
                        // B. For SensorId 6: (6-1)/2+1 = 3 with integer division, and 6 is even,
                        // so the result is "HW, 3B". SensorId 5 gives "HW, 3A".
                        var (cardIndex, cardSuffix) = ((local.SensorId - 1) / 2 + 1, local.SensorId % 2 == 1 ? "A" : "B");
                        return $"HW, {cardIndex}{cardSuffix}";

                    case RemoteZopSensor zopSensor:
                        return $"ZOP, {zopSensor.Ip}, 1.3.6.1.4.1.24956.1.2.3.2.1.3.{zopSensor.SensorId}.0";

                    default:
                        return null;
                }
            }

            /// <summary>
            /// Parses the remote form that ToSensorConfig writes, capturing the IP address and the
            /// trailing index. The polling loop uses that index to build the level query for the
            /// remote sensor.
            /// </summary>
            private static Regex ZopRegex { get; } = new Regex(
                @"^ZOP, (?<IP>(?:[0-9]{1,3}\.){3}[0-9]{1,3}), 1.3.6.1.4.1.24956.1.2.3.2.1.3.(?<Index>\d+).0$");

            /// <summary>
            /// Accepts card slots 1 to 6 and sides A or B only. These are the strings
            /// ToSensorConfig writes for sensor ids 1 to 12.
            /// </summary>
            private static Regex LocalRegex { get; } =
                new Regex(@"^HW, (?<CardIndex>[123456])(?<CardSuffix>[AB])$");

            /// <summary>
            /// Matches this channel's program level meter by its full block path.
            /// </summary>
            private bool FilterProgramLevelSensor(Meter m) =>
                m.Name == $"Block Main.Chan Proc {ChannelNumber}.Program Level Sensor";

            public int ChannelNumber { get; }

            public double ChannelLevel { get; set; }

            /// <summary>
            /// Posts a paging record that holds only the id and OverallLevel. On success it clears
            /// the paging cache, so the next GetChannelLevelAsync fetches again instead of using
            /// the old cached level, and then stores the level locally.
            /// </summary>
            public async Task SetChannelLevelAsync(double level)
            {
                var pagingChannel = new PagingChannel() {Id = this.ChannelNumber.ToString(), OverallLevel = level};
                if (await (await this.Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync(this.PathPagingChannel, pagingChannel).ConfigureAwait(false))
                {
                    ClearMemoryCache(Owner._pagingChannelCache);
                    ChannelLevel = level;
                }
                else
                {
                    throw new Exception("Could not set Master Level");
                }
            }

            /// <summary>
            /// Returns the level held in the paging cache or fetched from the device, not the
            /// ChannelLevel property. That property changes only when a set through this object
            /// succeeds.
            /// </summary>
            public async Task<double> GetChannelLevelAsync()
            {
                // The paging channel comes from the frame's paging cache, keyed by channel number.
                var channel = await Owner
                    .GetCachedObjectAsync<PagingChannel>(Owner._pagingChannelCache, path: this.PathPagingChannel, key: this.ChannelNumber.ToString())
                    .ConfigureAwait(false);
                var result = channel.OverallLevel ;
                return (double)result;
            }

            /// <summary>
            /// The owning frame supplies the connection and the ambient, paging and delay caches,
            /// which every channel of the frame shares.
            /// </summary>
            public TitanOneFrame Owner { get; }

            public double PagingLevel { get; set; }

            /// <summary>
            /// Works like SetChannelLevelAsync but writes PageLevel. The paging cache is cleared
            /// only after a successful post.
            /// </summary>
            public async Task SetPagingLevelAsync(double level)
            {
                var pagingChannel = new PagingChannel() {Id = this.ChannelNumber.ToString(), PageLevel = level};
                if (await (await this.Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync(this.PathPagingChannel, pagingChannel).ConfigureAwait(false))
                {
                    ClearMemoryCache(Owner._pagingChannelCache);
                    PagingLevel = level;
                }
                else
                {
                    throw new Exception("Could not set Paging level");
                }
            }

            /// <summary>
            /// Reads PageLevel from the paging cache, or from the device once the cache has been
            /// cleared.
            /// </summary>
            public async Task<double> GetPagingLevelAsync()
            {
                var channel = await Owner
                    .GetCachedObjectAsync<PagingChannel>(Owner._pagingChannelCache, path: this.PathPagingChannel, key: this.ChannelNumber.ToString())
                    .ConfigureAwait(false);
                var result = channel.PageLevel;
                return (double)result;
            }

            /// <summary>
            /// Posts just the page on/off value. Nothing is stored locally and the paging cache is
            /// not cleared.
            /// </summary>
            public async Task SetPageFlagAsync(int value)
            {
                var pagingChannel = new PagingChannel() {Id = this.ChannelNumber.ToString(), PageOnOff = value};
                if (!await (await this.Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync(this.PathPagingChannel, pagingChannel).ConfigureAwait(false))
                {
                    throw new Exception("Could not set Paging flag");
                }
            }

            /// <summary>
            /// Starts a background loop that calls the callback with this channel's levels about
            /// once a second. The returned semaphore is the stop signal: any Release ends the loop
            /// at its next check. Another task releases it on its own after five minutes.
            /// </summary>
            public SemaphoreSlim StartAmbientPolling(Action<AmbientResult> callback)
            {
                // A count of zero means the loop keeps running. Any Release makes CurrentCount
                // positive, which the loop reads as stop.
                var cts = new SemaphoreSlim(0);

                // DenyChildAttach stops tasks started inside the loop from attaching to the outer
                // task.
                const TaskCreationOptions options = TaskCreationOptions.LongRunning | TaskCreationOptions.DenyChildAttach;
                Task.Factory.StartNew(async () =>
                {
                    TitanOneConnection connection = await this.Owner.GetConnectionAsync().ConfigureAwait(false);
                    // The ambient channel list is fetched once, before the loop, so sensor config
                    // changes made while polling are not picked up.
                    var ambientChannels = await connection.GetAsync<List<AmbientChannel>>("/ambientSupervisor/channels/").ConfigureAwait(false);
                    // (Another version also started local monitoring through a TitanOne web server
                    // here; that server is in no file, and the loop below reads the meters itself.)
                    
                    while (true)
                    {
                        // The stop signal is checked at the start of each pass, so a release takes
                        // effect after the current pass and its one-second delay.
                        if (cts.CurrentCount > 0)
                        {
                            break;
                        }

                        // The connection is asked for again on every pass instead of reusing the
                        // first one.
                        var connection1 = await Owner.GetConnectionAsync().ConfigureAwait(false);

                        // If this channel is missing from the list fetched at the start, the
                        // exception ends the loop, and no further callbacks are made.
                        var ambientChannel = ambientChannels.Find((AmbientChannel a) => a.Id == ChannelNumber) ?? throw new Exception("Could not get ambient channel");

                        var sumLevel = 0.0;

                        // The meters are fetched once per pass and reused for the local sensors
                        // and for the program and output meters.
                        var meters = await connection1.GetAsync<List<Meter>>("/dsp/meters").ConfigureAwait(false);

                        // Adds up the levels from both sensor slots. A config that matches neither
                        // regex adds nothing, for example the empty string written for a channel's
                        // own sensor. Regex.Match throws on a null string.
                        foreach (var name in new[] { ambientChannel.Sensor1Config, ambientChannel.Sensor2Config })
                        {
                            var r = ZopRegex.Match(name);
                            if (r.Success)
                            {
                                // The captured index selects which level to read from the remote
                                // device at the captured IP address.
                                uint i = uint.Parse(r.Groups["Index"].Value);
                                double level = await GetLevelAsync($"1.3.6.1.4.1.24956.1.2.3.3.1.19.{i}.0",
                                    r.Groups["IP"].Value).ConfigureAwait(false);
                                sumLevel += level;
                            }
                            else
                            {
                                var r2 = LocalRegex.Match(name);
                                if (r2.Success)
                                {
                                    // Maps a card slot and side back to a detector channel, the
                                    // inverse of the mapping in ToSensorConfig: slot 3 side A gives (3-1)*2+1
                                    // = 5, slot 3 side B gives 6.
                                    var index = ((Convert.ToUInt32(r2.Groups["CardIndex"].Value) - 1) * 2) + (r2.Groups["CardSuffix"].Value == "A" ? 1 : 2);
                                    // The detector channel index from the mapping above picks the
                                    // power meter to read, for example Channel_5 for slot 3 side
                                    // A.
                                    string name2 = $"Block Main.Chan Det Pool.Channel_{index}.Power";
                                    // First throws if no meter has that name, which ends the loop.
                                    var meter = meters.First((Meter a) => a.Name == name2);
                                    // Converts the power reading to decibels. For example, 0.1
                                    // gives 20·log10(0.1) = -20, and 1.0 gives 0.
                                    double item = 20.0 * Math.Log10(meter.Value.Value);
                                    sumLevel += item;
                                }
                            }
                        }

                        // Find returns null when no meter has this name, so the later read of
                        // meter2.Value would throw.
                        var meter2 = meters.Find((Meter m) => m.Name == $"Block Main.Chan Proc {ChannelNumber}.Program Level Sensor");

                        var meter3 = meters.Find((Meter m) =>
                            m.Name == $"Block Main.Chan Proc {this.ChannelNumber}.Output Level Sensor");

                        // Each level is cut down to an int by dropping the fraction, so -20.7 is
                        // reported as -20. The frame's IP is passed as a string, or null if the
                        // frame has no IP.
                        callback(new AmbientResult(Owner.IP?.ToString(), ChannelNumber)
                        {
                            SensorLevel = (int)sumLevel,
                            ProgramLevel = (int)meter2.Value,
                            ChannelLevel = (int)meter3.Value
                        });

                        // Waits one second between passes. This wait plus the request times sets
                        // the reporting rate.
                        await Task.Delay(TimeSpan.FromSeconds(1d)).ConfigureAwait(false);
                    }

                }, options).Forget();
                // Caps polling at five minutes by releasing the semaphore itself. The return value
                // of Release is discarded.
                Task.Run(async () =>
                {
                    await Task.Delay(TimeSpan.FromMinutes(5)).ConfigureAwait(false);
                    _ = cts.Release();
                }).Forget();
                // The caller keeps this semaphore and can Release it to stop polling before the
                // five minutes are up.
                return cts;
            }

            public int DelayMs { get; set; }

            /// <summary>
            /// Finds this channel's delay module in the frame's cached delays, sets its delay, and
            /// posts it to the module's own path by id. DelayMs is updated only after the post
            /// succeeds. The delay cache is not cleared.
            /// </summary>
            public async Task SetDelayAsync(int delayMs)
            {
                var delayModule = await GetDelayAsync().ConfigureAwait(false);
                if (delayModule == null)
                {
                    throw new InvalidOperationException("Could not find delay module");
                }

                delayModule.Delay = delayMs;

                if (!await (await this.Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync($"/dsp/delays/{delayModule.Id}", delayModule).ConfigureAwait(false))
                {
                    throw new Exception("Could not set delay");
                }

                DelayMs = delayMs;
            }

            /// <summary>
            /// Returns 0 when the module reports no delay. A missing module is not checked here,
            /// unlike in SetDelayAsync.
            /// </summary>
            public async Task<int> GetDelayMsAsync()
            {
                var delay = await GetDelayAsync().ConfigureAwait(false);

                return delay.Delay ?? 0;
            }

            /// <summary>
            /// Finds this channel's delay module by a name that includes the channel number.
            /// List.Find returns null when there is none, and SetDelayAsync turns that into
            /// InvalidOperationException.
            /// </summary>
            private async Task<DelayModule> GetDelayAsync()
            {
                var mixers = await this.Owner.GetCachedDelaysAsync().ConfigureAwait(false);
            
                return mixers.ToList().Find((DelayModule d) => d.Name == $"Chan Proc {ChannelNumber}.ExamplePooledDelay4000");
            }

           
        }
    }
}
