/*
 * Tracks one CobraNet receiver on a classroom device. It keeps eight sub-channel mappings locally
 * and pushes them to the device as connection requests only when a bundle is set. It reads the
 * bundle and the mappings back from the device MIB. Callers set the mappings first and then call
 * SetBundleAsync, because the setters only change local state. The bundle read and the mapping
 * reads treat ReceiverNumber and channel numbers as 1-based, subtracting one to index the MIB
 * receive table.
 */
using System;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Evvofen.Garrinor.Messages;
using Evvofen.Garrinor.Messages.Objects.AnnouncementManager;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet
{
    public class ClassroomCobranetReceiver<TMib> : ICobranetReceiver where TMib : CobranetDspMib, new()
    {
        /// <summary>
        /// Local mapping slots, where index 0 holds sub-channel 1. SetBundleAsync reads them, and
        /// the setters and the indexer write them. The explicit SubMaps property hands out this
        /// same array instance.
        /// </summary>
        private readonly CobranetAudioReceivingChannel[] subMaps = new CobranetAudioReceivingChannel[8];

        public ClassroomCobranetReceiver(ClassroomDevice<TMib> owner, int receiverNumber)
        {
            Owner = owner;
            ReceiverNumber = receiverNumber;
        }

        private ClassroomDevice<TMib> Owner { get; }

        public int ReceiverNumber { get; }

        public ushort ConnectionID { get; set; }

        public byte InputNumber { get; set; }

        public int Bundle { get; set; }

        /// <summary>
        /// Sends one request per sub-channel slot on a thread-pool thread, since each Send call
        /// blocks until it gets a reply. With a nonzero bundle, Silence slots are skipped. With
        /// bundle 0, all eight slots get a disconnect request.
        /// </summary>
        public Task SetBundleAsync(int bundle)
        {
            return Task.Run(() =>
            {
                for (int sm = 0; sm < subMaps.Length; sm++)
                {
                    if (subMaps[sm] == CobranetAudioReceivingChannel.Silence && bundle != 0)
                    {
                        continue;
                    }

                    // A positive bundle connects and anything else disconnects. The sub-channel
                    // number is sm + 1, so slot 0 goes out as channel 1. For example, bundle 5
                    // with slots 0 and 2 mapped sends two connect requests, for channels 1 and 3.
                    DigitalAudioConnectionRequest msg = new()
                    {
                        ConnectionType = bundle > 0 ? DigitalAudioConnectionTypes.CnctDestToRx : DigitalAudioConnectionTypes.DiscnctDestFromRx,
                        ConnectionID = ConnectionID,
                        ChannelNumber = (byte)ReceiverNumber,
                        BundleOrPortNumber = (ushort)bundle,
                        CobranetChannelOrRtpPayload = (byte)(sm + 1),
                        IONumber = InputNumber,
                        IsAllCall = true,
                        ResponseBehavior = ResponseBehaviors.ImmediateResponse
                    };

                    // The first missing reply or nonzero status throws and ends the loop. Later
                    // slots are not sent and Bundle keeps its old value.
                    var resp = msg.Send(Owner.IP.ToString(), Owner);

                    if (resp == null)
                    {
                        throw new TimeoutException("No reply");
                    }

                    if (resp.StatusCode > 0)
                    {
                        throw new Exception("Request was rejected");
                    }
                }

                // Bundle is recorded only after every request has succeeded. SetSubMapAsync reads
                // it to decide whether Silence is accepted.
                _ = (Bundle = bundle);
            });
        }

        public async Task<int> GetBundleAsync()
        {
            // Reads the receiver's row in the MIB receive table and caches the result in Bundle.
            Integer32 b = await ((Owner as ICobranetDevice)?.Mib.RxTable[ReceiverNumber - 1].RxChannel.GetAsync()).ConfigureAwait(false);
            _ = (Bundle = (int)b);
            return Bundle;
        }

        CobranetAudioReceivingChannel[] ICobranetReceiver.SubMaps => subMaps;

        /// <summary>
        /// Copies into the local slots only, without device traffic. A shorter array leaves the
        /// remaining slots unchanged, and one longer than eight throws IndexOutOfRangeException.
        /// </summary>
        public Task SetAllSubMapsAsync(CobranetAudioReceivingChannel[] subMaps)
        {
            for (int i = 0; i < subMaps.Length; i++)
            {
                this.subMaps[i] = subMaps[i];
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Reads each entry of the receiver's MIB row one after another. The result array is sized
        /// by the row length, and the local slots are not updated.
        /// </summary>
        public async Task<CobranetAudioReceivingChannel[]> GetAllSubMapsAsync()
        {
            if (Owner is ICobranetDevice cn)
            {
                int len = cn.Mib.RxTable[ReceiverNumber - 1].Row.Length;
                CobranetAudioReceivingChannel[] arr = new CobranetAudioReceivingChannel[len];
                for (int i = 0; i < len; i++)
                {
                    arr[i] = (CobranetAudioReceivingChannel)(int)await cn.Mib.RxTable[ReceiverNumber - 1, i].RxChannel.GetAsync().ConfigureAwait(continueOnCapturedContext: false);
                }

                return arr;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Silence is ignored while a nonzero bundle is recorded, so an active mapping cannot be
        /// blanked here. Any other value is stored in slot channelNumber − 1.
        /// </summary>
        public Task SetSubMapAsync(int channelNumber, CobranetAudioReceivingChannel subMap)
        {
            if (!(subMap == CobranetAudioReceivingChannel.Silence && Bundle != 0))
            {
                subMaps[channelNumber - 1] = subMap;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Reads a single entry straight from the device MIB, using 1-based receiver and channel
        /// numbers.
        /// </summary>
        public async Task<CobranetAudioReceivingChannel> GetSubMapAsync(int channelNumber)
        {
            if (Owner is ICobranetDevice cn)
            {
                return (CobranetAudioReceivingChannel)(int)await cn.Mib.RxTable[ReceiverNumber - 1, channelNumber - 1].RxChannel.GetAsync().ConfigureAwait(continueOnCapturedContext: false);
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes through the indexer store any value, including Silence, without the bundle check
        /// that SetSubMapAsync applies.
        /// </summary>
        public CobranetAudioReceivingChannel this[int channelNumber]
        {
            get => subMaps[channelNumber - 1];
            set => subMaps[channelNumber - 1] = value;
        }
    }

}
