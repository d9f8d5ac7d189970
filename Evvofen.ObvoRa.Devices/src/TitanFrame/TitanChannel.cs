/*
 * Represents one audio channel of a Titan zone device and switches its program (PGM) and
 * background (BGM) feeds by connecting or disconnecting inputs on the owner's input router. Router
 * output ChannelNumber carries PGM and output ChannelNumber + 16 carries BGM, except that
 * SetBgmSourceAsync and GetBgmSourceAsync use offset 0 when the owner is a DSP8 device. Remote
 * network channels enter at router input channel + 28. Gains and duck offsets go through
 * ChannelObjects, which a derived class must assign before any BGM level member is used. Failures
 * while changing a route are rethrown as a plain Exception whose message names the step.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Logging;

namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    /// <summary>
    /// Implements both BGM-listener interfaces: one takes a network audio source with bundle and
    /// channel, the other a local output channel, which is routed through RouteLocalBgmAsync.
    /// </summary>
    public abstract class TitanChannel<TChannelObjects> : II24Channel<TChannelObjects>, ITitanChannel, IDuckableBgmListenerChannel<CobranetAudioSource>, IDuckableBgmListenerChannel<IOutputChannel>
        where TChannelObjects : Abstract.TitanChannelObjects
    {
        /// <summary>
        /// The unsigned number is stored as an int. ChannelObjects is not set here and stays null
        /// until the derived constructor assigns it.
        /// </summary>
        protected TitanChannel(ITitanZoneDevice<Abstract.TitanZoneOwnerObjects, ITitanChannel> titanZoneDevice, uint channelNumber)
        {
            Owner = titanZoneDevice;
            ChannelNumber = (int)channelNumber;
        }

        public ITitanZoneDevice<Abstract.TitanZoneOwnerObjects, ITitanChannel> Owner { get; internal set; }
        public int ChannelNumber { get; set; }

        /// <summary>
        /// Explicit implementation so ITitanChannel callers see the base object type, while the
        /// public property keeps the derived type.
        /// </summary>
        Abstract.TitanChannelObjects ITitanChannel.ChannelObjects => ChannelObjects;

        public TChannelObjects ChannelObjects { get; protected set; }

        /// <summary>
        /// Reads the BGM input gain from the device as a dB value and converts it to double.
        /// </summary>
        public async Task<double> GetBgmLevelAsync() => (double)await ChannelObjects.BgmInput.Gain.GetAsync().ConfigureAwait(false);

        /// <inheritdoc/>
        public Task SetBgmLevelAsync(double level) => ChannelObjects.BgmInput.Gain.SetAsync((Evvofen.Garrinor.I24.Types.evvofenDB1)level);

        /// <inheritdoc/>
        public async Task RouteLocalBgmAsync(int bgmSourceZone)
        {
            try
            {
                // Any zone above zero is taken as the router input to connect; zero or a negative
                // value clears the BGM feed instead.
                if (bgmSourceZone > 0)
                {
                    Logger.Verbose("Device is listening to a local BGM source");
                    Logger.Debug("Making input router connecting from {output} to {output}", Logger.LogParams(bgmSourceZone, ChannelNumber + 16));
                    // Connects router input bgmSourceZone to output ChannelNumber + 16; zone 3 on
                    // channel 2 joins input 3 to output 18. Unlike SetBgmSourceAsync, this always
                    // uses offset 16, also on a DSP8 owner.
                    _ = await Owner.ObjectSet.InputRouter.SetConnectionMethod.ExecuteAsync((Evvofen.Garrinor.I24.Types.UBYTE)(byte)bgmSourceZone, (Evvofen.Garrinor.I24.Types.UBYTE)(byte)(ChannelNumber + 16), Configuration.I24.Methods.SetConnection.ConnectionActions.Connect)
                        .ConfigureAwait(false);
                }
                else
                {
                    try
                    {
                        Logger.Verbose("Device is not listening to BGM");

                        // The current source is read first because the disconnect call needs both
                        // ends of the existing connection.
                        byte source = (byte)await Owner.ObjectSet.InputRouter.GetInputAsync(ChannelNumber + 16)
                            .ConfigureAwait(false);
                        Logger.Debug("Disconnecting input router connection from {input} to {output}", Logger.LogParams(source, ChannelNumber + 16));
                        _ = await Owner.ObjectSet.InputRouter.SetConnectionMethod.ExecuteAsync((Evvofen.Garrinor.I24.Types.UBYTE)source, (Evvofen.Garrinor.I24.Types.UBYTE)(byte)(ChannelNumber + 16), Configuration.I24.Methods.SetConnection.ConnectionActions.Disconnect)
                            .ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        // The outer handler catches this again, so a clearing failure reaches the
                        // caller with both prefixes, the setting message wrapping the clearing
                        // one.
                        throw new Exception("Error clearing BGM Channel: " + ex.Message, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error setting BGM Channel: " + ex.Message, ex);
            }
        }

        /// <inheritdoc/>
        public async Task RouteLocalPgmAsync(int bgmSourceZone)
        {
            try
            {
                // Same scheme as RouteLocalBgmAsync, but it targets output ChannelNumber itself,
                // the PGM input, with no offset.
                if (bgmSourceZone > 0)
                {
                    Logger.Verbose("Device is listening to a local PGM source");
                    Logger.Debug("Making input router connecting from {output} to {output}", Logger.LogParams(bgmSourceZone, ChannelNumber));
                    _ = await Owner.ObjectSet.InputRouter.SetConnectionMethod.ExecuteAsync((Evvofen.Garrinor.I24.Types.UBYTE)(byte)bgmSourceZone, (Evvofen.Garrinor.I24.Types.UBYTE)(byte)ChannelNumber, Configuration.I24.Methods.SetConnection.ConnectionActions.Connect)
                        .ConfigureAwait(false);
                }
                else
                {
                    try
                    {
                        Logger.Verbose("Device is not listening to PGM");

                        byte source = (byte)await Owner.ObjectSet.InputRouter.GetInputAsync(ChannelNumber)
                            .ConfigureAwait(false);
                        Logger.Debug("Disconnecting input router connection from {input} to {output}", Logger.LogParams(source, ChannelNumber));
                        _ = await Owner.ObjectSet.InputRouter.SetConnectionMethod.ExecuteAsync((Evvofen.Garrinor.I24.Types.UBYTE)source, (Evvofen.Garrinor.I24.Types.UBYTE)(byte)ChannelNumber, Configuration.I24.Methods.SetConnection.ConnectionActions.Disconnect)
                            .ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Error clearing PGM Channel: " + ex.Message, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error setting PGM Channel: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Holds only a stored value; the derived level methods refresh it after each device read
        /// or write.
        /// </summary>
        public double ChannelLevel { get; set; }

        /// <summary>
        /// Reads and writes PropValue directly instead of awaiting GetAsync and SetAsync as the
        /// Bgm*Async methods do.
        /// </summary>
        public double BgmDuckLevel
        {
            get => (double)ChannelObjects.BgmInput.DuckedGainOffset.PropValue;
            set => ChannelObjects.BgmInput.DuckedGainOffset.PropValue = (Evvofen.Garrinor.I24.Types.evvofenDB1)value;
        }

        public double BgmLevel
        {
            get => (double)ChannelObjects.BgmInput.Gain.PropValue;
            set => ChannelObjects.BgmInput.Gain.PropValue = (Evvofen.Garrinor.I24.Types.evvofenDB1)value;
        }

        /// <inheritdoc/>
        public async Task<int> GetPgmChannelAsync()
        {
            // Output ChannelNumber is the PGM input for that channel; the router gives the input
            // connected to it, or 0 when none is, which reads as no source.
            byte requested = (byte)await Owner.ObjectSet.InputRouter.GetInputAsync(ChannelNumber).ConfigureAwait(false);

            // Inputs 0 to 16 come back negated, so input 5 gives -5 and an unconnected output
            // gives 0.
            if (requested < 17) // Host PGM
                return -requested;
            // Inputs 28 and above are reduced by 27, so input 30 gives 3; inputs 17 to 27 fall
            // through to 0.
            if (requested > 27) // Remote PGM
                return requested - 27;
            return 0; // No Remote
        }

        /// <summary>
        /// Routes a remote network channel to this channel's PGM input, or clears that input when
        /// cobranetChannel is zero or less.
        /// </summary>
        public async Task SetPgmChannelAsync(int cobranetChannel)
        {
            try
            {
                // Thrown inside the try, so the caller gets it wrapped in an Exception with the
                // PGM setting prefix and this InvalidOperationException as the inner exception.
                if (Owner is ITitanZoneDevice<Configuration.I24.ObjectSets.TitanDSP8Objects, ITitanChannel>)
                    throw new InvalidOperationException("DSP Devices do not have PGM");

                if (cobranetChannel > 0)
                {
                    Logger.Verbose("Remote PGM source");
                    Logger.Debug("Making input router connecting from {intput} to {output}", Logger.LogParams(cobranetChannel + 4 + 24, ChannelNumber));
                    // The remote input is cobranetChannel + 4 + 24; channel 1 connects input 29 to
                    // output ChannelNumber.
                    _ = await Owner.ObjectSet.InputRouter.SetConnectionMethod.ExecuteAsync((Evvofen.Garrinor.I24.Types.UBYTE)(byte)(cobranetChannel + 4 + 24), (Evvofen.Garrinor.I24.Types.UBYTE)(byte)ChannelNumber, Configuration.I24.Methods.SetConnection.ConnectionActions.Connect)
                        .ConfigureAwait(false);
                }
                else
                {
                    try
                    {
                        Logger.Verbose("Device is not listening to PGM");

                        byte source = (byte)await Owner.ObjectSet.InputRouter.GetInputAsync(ChannelNumber)
                            .ConfigureAwait(false);
                        Logger.Debug("Disconnecting input router connection from {input} to {output}", Logger.LogParams(source, ChannelNumber));
                        _ = await Owner.ObjectSet.InputRouter.SetConnectionMethod.ExecuteAsync((Evvofen.Garrinor.I24.Types.UBYTE)source, (Evvofen.Garrinor.I24.Types.UBYTE)(byte)ChannelNumber, Configuration.I24.Methods.SetConnection.ConnectionActions.Disconnect)
                            .ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Error clearing PGM Channel: " + ex.Message, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error setting PGM Channel: " + ex.Message, ex);
            }
        }

        /// <inheritdoc/>
        public virtual Task SetBgmDuckLevelAsync(double level) => ChannelObjects.BgmInput.DuckedGainOffset.SetAsync((Evvofen.Garrinor.I24.Types.evvofenDB1)level);

        /// <inheritdoc/>
        public async Task<double> GetBgmDuckLevelAsync() => (double)await ChannelObjects.BgmInput.DuckedGainOffset.GetAsync().ConfigureAwait(false);

        /// <inheritdoc/>
        public CobranetAudioSource BgmSource { get; set; }

        /// <inheritdoc/>
        public async Task SetBgmSourceAsync(CobranetAudioSource source)
        {
            // The bundle number is written to the receiver at index 15, the sixteenth, before any
            // routing and outside the try, so a failure here is not wrapped. A null Bundle leaves
            // the receiver unchanged.
            if (source.Bundle is { } bundle)
                await Owner.ObjectSet.Receivers.ElementAt(15).BundleNumber.SetAsync((Evvofen.Garrinor.I24.Types.UWORD)(ushort)bundle).ConfigureAwait(false);

            try
            {
                int bgmOffset = 16;

                // For DSP8 owners the BGM target is output ChannelNumber itself rather than
                // ChannelNumber + 16.
                if (Owner is ITitanZoneDevice<Configuration.I24.ObjectSets.TitanDSP8Objects, ITitanChannel>)
                    bgmOffset = 0;

                // A missing or non-positive Channel clears the route instead of connecting. The
                // BgmSource property is not updated by this method.
                if (source.Channel is { } channel && channel > 0)
                {
                    Logger.Verbose("Remote BGM source");
                    Logger.Debug("Making input router connecting from {input} to {output}", Logger.LogParams(source.Channel + 4 + 24, ChannelNumber + bgmOffset));
                    // Channel 2 on a non-DSP owner with ChannelNumber 1 connects input 30 to
                    // output 17.
                    _ = await Owner.ObjectSet.InputRouter.SetConnectionMethod.ExecuteAsync((Evvofen.Garrinor.I24.Types.UBYTE)(byte)(channel + 4 + 24), (Evvofen.Garrinor.I24.Types.UBYTE)(byte)(ChannelNumber + bgmOffset), Configuration.I24.Methods.SetConnection.ConnectionActions.Connect)
                        .ConfigureAwait(false);
                }
                else
                {
                    try
                    {
                        Logger.Verbose("Device is not listening to BGM");

                        // Looks up whatever input currently feeds the target so the disconnect
                        // names that exact connection.
                        byte source2 = (byte)await Owner.ObjectSet.InputRouter.GetInputAsync(ChannelNumber + bgmOffset)
                            .ConfigureAwait(false);
                        Logger.Debug("Disconnecting input router connection from {input} to {output}", Logger.LogParams(source2, ChannelNumber + bgmOffset));
                        _ = await Owner.ObjectSet.InputRouter.SetConnectionMethod.ExecuteAsync((Evvofen.Garrinor.I24.Types.UBYTE)source2, (Evvofen.Garrinor.I24.Types.UBYTE)(byte)(ChannelNumber + bgmOffset), Configuration.I24.Methods.SetConnection.ConnectionActions.Disconnect)
                            .ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Error clearing BGM Channel: " + ex.Message, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error setting BGM Channel: " + ex.Message, ex);
            }
        }

        /// <inheritdoc/>
        public async Task<CobranetAudioSource> GetBgmSourceAsync()
        {
            // The bundle is read back from the same receiver, index 15, that SetBgmSourceAsync
            // writes.
            CobranetAudioSource source = new() { Bundle = (ushort)(await Owner.ObjectSet.Receivers.ElementAt(15).BundleNumber.GetAsync().ConfigureAwait(false)) };

            // Output ChannelNumber + 16 is the BGM input; a DSP frame routes BGM to the channel's
            // own output, offset 0, as SetBgmSourceAsync does. An unconnected output gives 0.
            int bgmOffset = Owner is ITitanZoneDevice<Configuration.I24.ObjectSets.TitanDSP8Objects, ITitanChannel> ? 0 : 16;
            byte requested = (byte)await Owner.ObjectSet.InputRouter.GetInputAsync(ChannelNumber + bgmOffset).ConfigureAwait(false);

            // Decoded like GetPgmChannelAsync: 0 to 16 negated, 28 and above minus 27, anything
            // between gives 0.
            if (requested < 17) // Host source
                source.Channel = -requested;
            else if (requested > 27) // Remote source
                source.Channel = requested - 27;
            else // No Remote
                source.Channel = 0;

            return source;
        }

        #region IbgmListenerChannel<IOutputChannel>

        /// <summary>
        /// Plain stored value for the local-output interface; SetBgmSourceAsync(IOutputChannel)
        /// does not assign it, turns a null source into zone 0 and so clears BGM, and this
        /// interface's GetBgmSourceAsync throws NotSupportedException.
        /// </summary>
        IOutputChannel IBgmListenerChannel<IOutputChannel>.BgmSource { get; set; }

        /// <inheritdoc/>
        public Task SetBgmSourceAsync(IOutputChannel source) => RouteLocalBgmAsync(source?.ChannelNumber ?? 0);

        /// <inheritdoc/>
        Task<IOutputChannel> IBgmListenerChannel<IOutputChannel>.GetBgmSourceAsync() => throw new NotSupportedException();

        #endregion

        /// <summary>
        /// Each derived class picks the device object that holds the channel level and keeps
        /// ChannelLevel in step with it.
        /// </summary>
        public abstract Task SetChannelLevelAsync(double level);
        public abstract Task<double> GetChannelLevelAsync();
    }
}
