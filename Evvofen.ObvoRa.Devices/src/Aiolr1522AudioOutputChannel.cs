/*
 * Controls one analog output of an Aiolr1522. The main level and the background-music level are
 * gains on two HPI mixer volume controls that feed the same analog node. The background-music
 * source is chosen by writing the owner's CobraNet receive entries over SNMP. Each level call
 * opens a fresh mixer and control, checks ErrorCode after each step, and disposes both before
 * returning. ChannelLevel, BgmLevel and BgmSource keep the last value set or read successfully; on
 * an HPI error the cached value is left as it was and a warning is logged.
 */
using System;
using System.Threading.Tasks;

using Evvofen.ObvoRa.Devices.Configuration.ASI;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Logging;

namespace Evvofen.ObvoRa.Devices
{
    public class Aiolr1522AudioOutputChannel : IBgmListenerChannel<CobranetAudioSource>
    {
        public Aiolr1522AudioOutputChannel(Aiolr1522 owner, Int32 channelNumber)
        {
            this.Owner = owner;
            this.ChannelNumber = channelNumber;
        }

        public Aiolr1522 Owner { get; }
        public Int32 ChannelNumber { get; }

        /// <summary>
        /// Last level set or read successfully, in the units passed to SetChannelLevelAsync; it is
        /// 0 until the first success.
        /// </summary>
        public Double ChannelLevel { get; set; }

        /// <summary>
        /// Sets both stereo sides of the control from CobraNet node ChannelNumber - 1 to analog
        /// node ChannelNumber - 1, so channel numbers start at 1 and channel 1 addresses node index
        /// 0.
        /// </summary>
        public async Task SetChannelLevelAsync(Double level)
        {
            using (var mixer = await HpiMixer.CreateAsync(HpiSystem.Handle, this.Owner.HpiAdapterIndex).ConfigureAwait(continueOnCapturedContext: false))
            using (var mixerControl = new HpiMixerControl(mixer, HPI_SOURCENODES.HPI_SOURCENODE_COBRANET, (UInt16)(this.ChannelNumber - 1), HPI_DESTNODES.HPI_DESTNODE_ANALOG, (UInt16)(this.ChannelNumber - 1), HPI_CONTROLS.HPI_CONTROL_VOLUME))
            {
                // A failed control lookup shows up in ErrorCode; a non-zero code skips the gain
                // write and leaves ChannelLevel unchanged.
                if (mixerControl.ErrorCode == 0)
                {
                    // Gain is sent in hundredths of level, so -12.5 becomes -1250 on both sides.
                    // The cast truncates toward zero, so -12.345 gives -1234, and level * 100 must
                    // fit in Int16 (about -327.68 to 327.67).
                    await mixerControl.VolumeSetGainAsync(new Tuple<Int16, Int16>((Int16)(level * 100), (Int16)(level * 100))).ConfigureAwait(continueOnCapturedContext: false);

                    // ErrorCode is checked again because the set call reports its own result
                    // there; the cache is updated only when it is 0.
                    if (mixerControl.ErrorCode == 0)
                    {
                        this.ChannelLevel = level;
                    }
                    else
                    {
                        Logger.Warning("Error setting level on {device} channel {channelNumber}. Error = {error}", Logger.LogParams(this.Owner, this.ChannelNumber, Hpi.HPI_GetErrorText(mixerControl.ErrorCode)));
                    }
                }
                else
                {
                    Logger.Warning("Error getting mixer control. Error = {error}", Logger.LogParams(Hpi.HPI_GetErrorText(mixerControl.ErrorCode)));
                }
            }
        }

        /// <summary>
        /// Reads the same control that SetChannelLevelAsync writes. It returns the cached
        /// ChannelLevel whether or not the read worked, so on failure the caller gets the previous
        /// value (0 before any success).
        /// </summary>
        public async Task<Double> GetChannelLevelAsync()
        {
            using (var mixer = await HpiMixer.CreateAsync(HpiSystem.Handle, this.Owner.HpiAdapterIndex).ConfigureAwait(continueOnCapturedContext: false))
            using (var mixerControl = new HpiMixerControl(mixer, HPI_SOURCENODES.HPI_SOURCENODE_COBRANET, (UInt16)(this.ChannelNumber - 1), HPI_DESTNODES.HPI_DESTNODE_ANALOG, (UInt16)(this.ChannelNumber - 1), HPI_CONTROLS.HPI_CONTROL_VOLUME))
            {
                if (mixerControl.ErrorCode == 0)
                {
                    var gain = mixerControl.VolumeGetGain();

                    if (mixerControl.ErrorCode == 0)
                    {
                        // Only the first side of the gain is used, and hundredths are turned back
                        // into level: -1250 gives -12.5.
                        this.ChannelLevel = gain.Item1 / 100d;
                    }
                    else
                    {
                        Logger.Warning("Error setting level on {device} channel {channelNumber}. Error = {error}", Logger.LogParams(this.Owner, this.ChannelNumber, Hpi.HPI_GetErrorText(mixerControl.ErrorCode)));
                    }
                }
                else
                {
                    Logger.Warning("Error getting mixer control. Error = {error}", Logger.LogParams(Hpi.HPI_GetErrorText(mixerControl.ErrorCode)));
                }

                return this.ChannelLevel;
            }
        }

        /// <summary>
        /// Last source set or read successfully; SetBgmSourceAsync and GetBgmSourceAsync both
        /// replace it.
        /// </summary>
        public CobranetAudioSource BgmSource { get; set; }

        /// <summary>
        /// Writes the owner's receive table row ChannelNumber + 1 and its eight sub-map entries,
        /// then sends all nine values in one SNMP set with the private community. The Mib objects
        /// are changed before the send, so they hold the new values even if the set throws.
        /// BgmSource is updated only after SetAsync completes.
        /// </summary>
        public async Task SetBgmSourceAsync(CobranetAudioSource source)
        {
            var properties = new System.Collections.Generic.List<ISnmpProperty>();

            // A null Bundle is written as 0.
            this.Owner.Mib.RxTable[this.ChannelNumber + 1].RxChannel.Value = (Configuration.SNMP.Types.Integer32)source.Bundle.GetValueOrDefault();
            properties.Add(this.Owner.Mib.RxTable[this.ChannelNumber + 1].RxChannel);

            // At most one sub-map slot is non-zero: the slot whose 1-based index equals
            // source.Channel gets 34 + ChannelNumber, and every other slot gets 0. For
            // ChannelNumber 2 and Channel 3, slot index 2 gets 36. A Channel of 0 or above 8
            // clears all eight.
            for (Int32 subMap = 0; subMap < 8; subMap++)
            {
                this.Owner.Mib.RxSubChannelTable[this.ChannelNumber + 1, subMap].RxSubMap.Value = (Configuration.SNMP.Types.Integer32)(source.Channel == (subMap + 1) ? 34 + this.ChannelNumber : 0);
                properties.Add(this.Owner.Mib.RxSubChannelTable[this.ChannelNumber + 1, subMap].RxSubMap);
            }

            await SnmpMib.SetAsync(this.Owner.IP,
                                    properties,
                                    this.Owner,
                                    community: "private").ConfigureAwait(continueOnCapturedContext: false);

            this.BgmSource = source;
        }

        /// <summary>
        /// Fetches the same nine entries that SetBgmSourceAsync writes, then reads the results back
        /// from the owner's Mib entries that were passed to GetAsync. Bundle comes from the receive
        /// channel value. Channel is the 1-based index of the first non-zero sub-map, so sub-maps
        /// 0, 0, 36, 0, ... give Channel 3.
        /// </summary>
        public async Task<CobranetAudioSource> GetBgmSourceAsync()
        {
            var properties = new System.Collections.Generic.List<ISnmpProperty>
            {
                { this.Owner.Mib.RxTable[1 + ChannelNumber].RxChannel },
                { this.Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 0].RxSubMap },
                { this.Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 1].RxSubMap },
                { this.Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 2].RxSubMap },
                { this.Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 3].RxSubMap },
                { this.Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 4].RxSubMap },
                { this.Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 5].RxSubMap },
                { this.Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 6].RxSubMap },
                { this.Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 7].RxSubMap },
            };

            await SnmpMib.GetAsync(this.Owner.IP, properties, this.Owner).ConfigureAwait(continueOnCapturedContext: false);

            // Channel starts at 0, so a row with every sub-map at 0 reports no channel.
            this.BgmSource = new CobranetAudioSource
            {
                Bundle = (UInt16)(Int32)this.Owner.Mib.RxTable[1 + ChannelNumber].RxChannel.Value,
                Channel = 0
            };

            // Any non-zero value counts, not only 34 + ChannelNumber. The break keeps the first
            // match, so later slots cannot override it.
            for (Int32 subMap = 0; subMap < 8; subMap++)
            {
                if ((Int32)this.Owner.Mib.RxSubChannelTable[1 + ChannelNumber, subMap].RxSubMap.Value != 0)
                {
                    this.BgmSource = new CobranetAudioSource { Bundle = this.BgmSource.Bundle, Channel = subMap + 1 };
                    break;
                }
            }

            return this.BgmSource;
        }

        /// <summary>
        /// Last background-music level set or read successfully, in the same hundredths scaling as
        /// ChannelLevel.
        /// </summary>
        public Double BgmLevel { get; set; }

        /// <summary>
        /// Works like SetChannelLevelAsync, but on the control from CobraNet node ChannelNumber + 1
        /// into the same analog node ChannelNumber - 1. For channel 1 that is source 2 into
        /// destination 0.
        /// </summary>
        public async Task SetBgmLevelAsync(Double level)
        {
            using (var mixer = await HpiMixer.CreateAsync(HpiSystem.Handle, this.Owner.HpiAdapterIndex).ConfigureAwait(continueOnCapturedContext: false))
            using (var mixerControl = new HpiMixerControl(mixer, HPI_SOURCENODES.HPI_SOURCENODE_COBRANET, (UInt16)(this.ChannelNumber + 1), HPI_DESTNODES.HPI_DESTNODE_ANALOG, (UInt16)(this.ChannelNumber - 1), HPI_CONTROLS.HPI_CONTROL_VOLUME))
            {
                if (mixerControl.ErrorCode == 0)
                {
                    await mixerControl.VolumeSetGainAsync(new Tuple<Int16, Int16>((Int16)(level * 100), (Int16)(level * 100))).ConfigureAwait(continueOnCapturedContext: false);

                    if (mixerControl.ErrorCode == 0)
                    {
                        this.BgmLevel = level;
                    }
                    else
                    {
                        Logger.Warning("Error setting level on {device} channel {channelNumber}. Error = {error}", Logger.LogParams(this.Owner, this.ChannelNumber, Hpi.HPI_GetErrorText(mixerControl.ErrorCode)));
                    }
                }
                else
                {
                    Logger.Warning("Error getting mixer control. Error = {error}", Logger.LogParams(Hpi.HPI_GetErrorText(mixerControl.ErrorCode)));
                }
            }
        }

        /// <summary>
        /// Reads the BGM control, converting the first side from hundredths. It returns the cached
        /// BgmLevel when either step reports an error.
        /// </summary>
        public async Task<Double> GetBgmLevelAsync()
        {
            using (var mixer = await HpiMixer.CreateAsync(HpiSystem.Handle, this.Owner.HpiAdapterIndex).ConfigureAwait(continueOnCapturedContext: false))
            using (var mixerControl = new HpiMixerControl(mixer, HPI_SOURCENODES.HPI_SOURCENODE_COBRANET, (UInt16)(this.ChannelNumber + 1), HPI_DESTNODES.HPI_DESTNODE_ANALOG, (UInt16)(this.ChannelNumber - 1), HPI_CONTROLS.HPI_CONTROL_VOLUME))
            {
                if (mixerControl.ErrorCode == 0)
                {
                    var gain = mixerControl.VolumeGetGain();

                    if (mixerControl.ErrorCode == 0)
                    {
                        this.BgmLevel = gain.Item1 / 100d;
                    }
                    else
                    {
                        Logger.Warning("Error setting level on {device} channel {channelNumber}. Error = {error}", Logger.LogParams(this.Owner, this.ChannelNumber, Hpi.HPI_GetErrorText(mixerControl.ErrorCode)));
                    }
                }
                else
                {
                    Logger.Warning("Error getting mixer control. Error = {error}", Logger.LogParams(Hpi.HPI_GetErrorText(mixerControl.ErrorCode)));
                }

                return this.BgmLevel;
            }
        }
    }
}
