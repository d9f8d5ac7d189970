/*
 * Represents one transmitter of a ClassroomDevice that keeps up to eight sub-channel maps in a
 * local array and reads the bundle and sub-maps back from the device's Mib tables. The sub-map
 * setters and the indexer change only that array. SetBundleAsync then turns the array into one
 * DigitalAudioConnectionRequest per slot, sent to the owner's IP address, and records Bundle only
 * if every request is accepted. The format, unicast and sub-count setters write straight to the
 * TxTable and TxSubChannelTable rows, using TransmitterNumber minus one as the row index.
 */
using System;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.Garrinor.Messages;
using Evvofen.Garrinor.Messages.Objects.AnnouncementManager;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet
{
    public class ClassroomCobranetTransmitter<TMib> : ICobranetTransmitter where TMib : CobranetDspMib, new()
    {
        /// <summary>
        /// Supplies the IP address and message target for connection requests, and the Mib that the
        /// getters and direct setters use.
        /// </summary>
        private ClassroomDevice<TMib> Owner { get; } //The owner
        public ClassroomCobranetTransmitter(ClassroomDevice<TMib> owner, int transmitterNumber)
        {
            Owner = owner;
            TransmitterNumber = transmitterNumber;
        }
        public int TransmitterNumber { get; }
        public ushort ConnectionID { get; set; }
        public byte InputNumber { get; set; }
        public int Bundle { get; set; }
        /// <summary>
        /// Runs on a worker thread and sends the requests one after another. A positive bundle
        /// connects and zero or a negative value disconnects. For example, bundle 0 sends a
        /// disconnect for all eight slots, while bundle 5 with only slots 1 and 2 mapped sends two
        /// connect requests.
        /// </summary>
        public Task SetBundleAsync(int bundle)
        {
            return Task.Run(() =>
            {
                for (var i = 0; i < subMaps.Length; i++)
                {
                    // While connecting, unmapped slots are skipped; a disconnect is sent for every
                    // slot, mapped or not.
                    if (subMaps[i] == 0 && bundle != 0)
                    {
                        continue;
                    }

                    var bundleCmd = new DigitalAudioConnectionRequest
                    {
                        ResponseBehavior = ResponseBehaviors.ImmediateResponse,
                        ConnectionType = bundle > 0
                            ? DigitalAudioConnectionTypes.CnctSrcToTx
                            : DigitalAudioConnectionTypes.DiscnctSrcFromTx,
                        ConnectionID = ConnectionID,
                        ChannelNumber = (byte)TransmitterNumber,
                        BundleOrPortNumber = (ushort)bundle,
                        CobranetChannelOrRtpPayload = (byte)(i + 1),//doing the "i + 1" to represent the specific subMap (1:8Ch; 2:2Ch)
                        IONumber = InputNumber,
                        IsAllCall = true
                    };
                    // A null reply counts as a timeout and a positive StatusCode as a rejection.
                    // Either one faults the task with Bundle unchanged, and requests for earlier
                    // slots have already been sent.
                    var reply = bundleCmd.Send(Owner.IP.ToString(), Owner);
                    if (reply == null)
                    {
                        throw new TimeoutException("No reply");
                    }
                    if (reply.StatusCode > 0)
                    {
                        throw new Exception("Request was rejected");
                    }
                }
                Bundle = bundle;
            });
        }

        /// <summary>
        /// Reads the bundle from the channel column of the transmitter's row, and casts that value
        /// to int. A null Owner gives a null task, and awaiting it throws.
        /// </summary>
        public async Task<int> GetBundleAsync()
        {
            return (int)await (Owner?.Mib.TxTable[TransmitterNumber - 1].TXTableChannel.GetAsync()).ConfigureAwait(false);
        }
        /// <summary>
        /// Local sub-map cache, with index 0 for channel 1. Zero marks a slot that SetBundleAsync
        /// skips when connecting.
        /// </summary>
        private readonly CobranetAudioTransmittingChannel[] subMaps = new CobranetAudioTransmittingChannel[8];
        CobranetAudioTransmittingChannel[] ICobranetTransmitter.SubMaps => subMaps;

        /// <summary>
        /// Copies into the local cache only. More than eight entries throw
        /// IndexOutOfRangeException, and fewer leave the remaining slots as they were.
        /// </summary>
        public Task SetAllSubMapsAsync(CobranetAudioTransmittingChannel[] subMaps)
        {
            for (var i = 0; i < subMaps.Length; i++)
            {
                this.subMaps[i] = subMaps[i];
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Reads each sub-map from the device in turn, taking the count from this transmitter's
        /// TxSubChannelTable row; the local cache is not updated.
        /// </summary>
        public async Task<CobranetAudioTransmittingChannel[]> GetAllSubMapsAsync()
        {
            if (Owner != null)
            {
                var length = Owner.Mib.TxSubChannelTable[TransmitterNumber - 1].Row.Length;
                var arr = new CobranetAudioTransmittingChannel[length];
                for (var i = 0; i < length; i++)
                {
                    arr[i] = await GetSubMapAsync(i + 1).ConfigureAwait(false);
                }
                return arr;
            }
            throw new NotSupportedException();
        }
        public Task SetSubMapAsync(int channelNumber, CobranetAudioTransmittingChannel subMap)
        {
            // While a bundle is set, writing zero is ignored, so a mapped slot can only be cleared
            // when Bundle is zero.
            if (subMap != 0 || Bundle == 0)
            {
                subMaps[channelNumber - 1] = subMap;
            }
            return Task.CompletedTask;
        }
        public async Task<CobranetAudioTransmittingChannel> GetSubMapAsync(int channelNumber)
        {
            if (Owner != null)
            {
                return (CobranetAudioTransmittingChannel)(int)await Owner.Mib.TxSubChannelTable[TransmitterNumber - 1, channelNumber - 1].TxSubMap.GetAsync().ConfigureAwait(false);
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// One-based access to the local cache, with no device traffic and no Bundle check.
        /// </summary>
        public CobranetAudioTransmittingChannel this[int channelNumber]
        {
            get => subMaps[channelNumber - 1];
            set
            {
                subMaps[channelNumber - 1] = value;
            }

        }
        /// <summary>
        /// These four setters write to the device through Owner.Mib at once; channel is one-based.
        /// </summary>
        public Task SetSubChannelFormatAsync(int channel, int subFormat)
        {
            return Owner.Mib.TxSubChannelTable[TransmitterNumber - 1, channel - 1].TxSubFormat.SetAsync(subFormat);
        }

        public Task SetUnicastModeAsync(int unicastMode)
        {
            return Owner.Mib.TxTable[TransmitterNumber - 1].TXTableUnicastMode.SetAsync(unicastMode);
        }

        public Task SetMaxUnicastAsync(int maxUnicast)
        {
            return Owner.Mib.TxTable[TransmitterNumber - 1].TXTableMaxUnicastMode.SetAsync(maxUnicast);
        }

        public Task SetSubCountAsync(int subCount)
        {
            return Owner.Mib.TxTable[TransmitterNumber - 1].TXTableSubCount.SetAsync(subCount);
        }
    }
}
