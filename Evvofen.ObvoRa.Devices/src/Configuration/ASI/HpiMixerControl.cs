/*
 * Wraps one control of an HPI mixer, identified by a source node, a destination node and a control
 * type, and passes reads and writes on it to native HPI calls. The constructor resolves the
 * control handle once from the mixer's subsystem and mixer handles. Every later call passes that
 * handle back together with the subsystem handle. Each call stores its native status in ErrorCode,
 * replacing the previous one, so a caller must read it right after the call it wants to check. The
 * async methods do their native work synchronously and then add a short fixed delay before
 * completing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Logging;

namespace Evvofen.ObvoRa.Devices.Configuration.ASI
{
    public sealed class HpiMixerControl : IDisposable
    {
        /// <summary>
        /// Pause of 5 ms added after the native call in each async method; the synchronous getters
        /// VolumeGetGain and LevelGetGain return without waiting.
        /// </summary>
        private static readonly TimeSpan SleepTime = TimeSpan.FromMilliseconds(5);
        /// <summary>
        /// Status of the most recent native call made through this instance, including the lookup
        /// in the constructor; calls on one instance from several threads overwrite each other's
        /// value.
        /// </summary>
        public ushort ErrorCode { get; private set; }
        public uint Handle { get; }
        public HpiMixer Mixer { get; }
        public HPI_SOURCENODES SourceNodeType { get; }
        public ushort SourceNodeTypeIndex { get; }
        public HPI_DESTNODES DestintationNodeType { get; }
        public ushort DestinationNodeTypeIndex { get; }
        public HPI_CONTROLS ControlType { get; }

        public HpiMixerControl(HpiMixer mixer, HPI_SOURCENODES sourceNodeType, ushort sourceNodeTypeIndex,
            HPI_DESTNODES destinationNodeType, ushort destinationNodeTypeIndex, HPI_CONTROLS controlType)
        {
            Mixer = mixer;
            SourceNodeType = sourceNodeType;
            SourceNodeTypeIndex = sourceNodeTypeIndex;
            DestintationNodeType = destinationNodeType;
            DestinationNodeTypeIndex = destinationNodeTypeIndex;
            ControlType = controlType;
            
            // Looks up the control at this node pair and control type; the result code goes into
            // ErrorCode and the handle into Handle, which no later method changes.
            ErrorCode = Hpi_Pinvoke.HPI_MixerGetControl(mixer.SubSystemHandle, mixer.Handle, (ushort) SourceNodeType,
                SourceNodeTypeIndex, (ushort) DestintationNodeType, DestinationNodeTypeIndex, (ushort) ControlType,
                out var control);
            Handle = control;
            Logger.Verbose(
                "Subsystem = {SubSys}, Mixer = {Mixer}, SourceNodeType = {SrcNodeType}, SourceNodeTypeIndex = {SrcNodeTypeIndex}, DestinationNodeType = {DstNodeType}, DestinationNodeTypeIndex = {DstNodeTypeIndex}, ControlType = {ControlType}, Handle = {Control}",
                Logger.LogParams(mixer.SubSystemHandle, mixer.Handle, SourceNodeType, 
                    SourceNodeTypeIndex, DestintationNodeType, DestinationNodeTypeIndex, ControlType, Handle));
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Reads a two-element meter array and returns element 0 as Item1 and element 1 as Item2;
        /// the 5 ms delay runs before the result is returned.
        /// </summary>
        public async Task<Tuple<short, short>> GetRmsAsync()
        {
            var anRmsdB = new short[2];
            ErrorCode = Hpi_Pinvoke.HPI_MeterGetRms(Mixer.SubSystemHandle, Handle, anRmsdB);
            Logger.Verbose("SubSystem = {SubSys}, Control = {Control}, RmsDb= {RmsDb}",
                Logger.LogParams(Mixer.SubSystemHandle, Handle, anRmsdB));
            await Task.Delay(SleepTime).ConfigureAwait(false);
            return Tuple.Create(anRmsdB[0], anRmsdB[1]);
        }

        /// <summary>
        /// Item1 and Item2 are packed in that order, the same order VolumeGetGain unpacks them, so
        /// a pair that is read and then written back keeps its channel order.
        /// </summary>
        public Task VolumeSetGainAsync(Tuple<short, short> gain)
        {
            ErrorCode = Hpi_Pinvoke.HPI_VolumeSetGain(Mixer.SubSystemHandle, Handle,
                new[] {gain.Item1, gain.Item2});
            Logger.Verbose("{Gains}", Logger.LogParams(new[]{gain.Item1, gain.Item2}));
            return Task.Delay(SleepTime);
        }

        /// <summary>
        /// Returns straight after the native call, with no delay.
        /// </summary>
        public Tuple<short, short> VolumeGetGain()
        {
            var pairLeftRight = new short[2];
            ErrorCode = Hpi_Pinvoke.HPI_VolumeGetGain(Mixer.SubSystemHandle, Handle, pairLeftRight);
            return Tuple.Create(pairLeftRight[0], pairLeftRight[1]);
        }

        public Task LevelSetGainAsync(Tuple<short, short> gain)
        {
            ErrorCode = Hpi_Pinvoke.HPI_LevelSetGain(Mixer.SubSystemHandle, Handle,
                new[] {gain.Item1, gain.Item2});
            return Task.Delay(SleepTime);
        }

        public Tuple<short, short> LevelGetGain()
        {
            var pairLeftRight = new short[2];
            ErrorCode = Hpi_Pinvoke.HPI_LevelGetGain(Mixer.SubSystemHandle, Handle, pairLeftRight);
            return Tuple.Create(pairLeftRight[0], pairLeftRight[1]);
        }

        /// <summary>
        /// The byte count is passed as the caller gives it rather than taken from pbData.Length,
        /// unlike the read, which uses the buffer length as its limit.
        /// </summary>
        public Task Cobranet_HmiWriteAsync(uint dwHmiAddress, uint dwMaxByteCount, byte[] pbData)
        {
            ErrorCode = Hpi_Pinvoke.HPI_Cobranet_HmiWrite(Mixer.SubSystemHandle, Handle, dwHmiAddress, 
                dwMaxByteCount, pbData);
            Logger.Verbose("HmiAddress={HmiAddress}, MaxByteCount={MaxByteCount}, Data = {Data}",
                Logger.LogParams(dwHmiAddress, dwMaxByteCount, pbData));
            return Task.Delay(SleepTime);
        }

        /// <summary>
        /// pbData must be non-null, since its length gives the native call its capacity. The method
        /// fills the buffer and returns how many bytes were read. For example, a 64-byte buffer
        /// with byteCount 12 means only pbData[0..11] hold data, and only those bytes are logged.
        /// </summary>
        public async Task<uint> Cobranet_HmiReadAsync(uint dwHmiAddress, byte[] pbData)
        {
            ErrorCode = Hpi_Pinvoke.HPI_Cobranet_HmiRead(Mixer.SubSystemHandle, Handle, dwHmiAddress,
                (uint) pbData.Length, out var byteCount, pbData);
            Logger.Verbose("HmiAddress = {HmiAddress}, output ByteCount={ByteCount}, Data={Data}",
                Logger.LogParams(dwHmiAddress, byteCount, pbData.Take((int)byteCount)));
            await Task.Delay(SleepTime).ConfigureAwait(false);
            return byteCount;
        }

        public async Task<uint> GetIPaddressAsync()
        {
            var ipAddress = 0U;
            // The address is returned as the raw uint written into the ref variable, with no
            // conversion to IPAddress.
            ErrorCode = Hpi_Pinvoke.HPI_Cobranet_GetIPaddress(Mixer.SubSystemHandle, Handle, ref ipAddress);
            Logger.Verbose("IpAddress = {IpAddress}", Logger.LogParams(ipAddress));
            await Task.Delay(SleepTime).ConfigureAwait(false);
            return ipAddress;
        }

        public async Task<uint> GetStaticIPaddressAsync()
        {
            var ipAddress = 0U;
            ErrorCode = Hpi_Pinvoke.HPI_Cobranet_GetStaticIPaddress(Mixer.SubSystemHandle, Handle, ref ipAddress);
            Logger.Verbose(" IpAddress={IpAddress}", Logger.LogParams(ipAddress));
            await Task.Delay(SleepTime).ConfigureAwait(false);
            return ipAddress;
        }

        public Task SetIPaddressAsync(uint ipAddress)
        {
            ErrorCode = Hpi_Pinvoke.HPI_Cobranet_SetIPaddress(Mixer.SubSystemHandle, Handle, ipAddress);
            Logger.Verbose("IpAddress={IpAddress}", Logger.LogParams(ipAddress));
            return Task.Delay(SleepTime);
        }

        public Task SetStaticIPaddressAsync(uint ipAddress)
        {
            ErrorCode = Hpi_Pinvoke.HPI_Cobranet_SetStaticIPaddress(Mixer.SubSystemHandle, Handle, ipAddress);
            Logger.Verbose("IpAddress={IpAddress}", Logger.LogParams(ipAddress));
            return Task.Delay(SleepTime);
        }

        public Task MeterSetRmsBallisticsAsync(ushort nAttack, ushort nDecay)
        {
            ErrorCode = Hpi_Pinvoke.HPI_MeterSetRmsBallistics(Mixer.SubSystemHandle, Handle, nAttack,
                nDecay);
            Logger.Verbose("Attack={Attack}, Decay={Decay}", Logger.LogParams(nAttack, nDecay));
            return Task.Delay(SleepTime);
        }

        /// <summary>
        /// true is sent as 1 and false as 0.
        /// </summary>
        public Task SetPhantomPowerEnabledAsync(bool enabled)
        {
            ErrorCode = Hpi_Pinvoke.HPI_Microphone_SetPhantomPower(Mixer.SubSystemHandle, Handle,
                (ushort) (enabled ? 1 : 0));
            Logger.Verbose("PhantomPowerEnabled={enabled}", Logger.LogParams(enabled));
            return Task.Delay(SleepTime);
        }

        public async Task<bool> GetPhantomPowerEnabledAsync()
        {
            ErrorCode =
                Hpi_Pinvoke.HPI_Microphone_GetPhantomPower(Mixer.SubSystemHandle, Handle, out var enabled);
            await Task.Delay(SleepTime).ConfigureAwait(false);
            // Any nonzero value counts as enabled, so both 1 and 2 give true.
            return enabled != 0;
        }
    }
}
