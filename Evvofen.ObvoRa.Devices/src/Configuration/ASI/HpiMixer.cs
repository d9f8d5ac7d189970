namespace Evvofen.ObvoRa.Devices.Configuration.ASI
{
    using System;
    using System.Threading.Tasks;
    using Logging;

    /// <summary>
    /// Opens an adapter's mixer at construction and closes it on Dispose or in the finalizer.
    /// </summary>
    public sealed class HpiMixer : IDisposable
    {
        /// <summary>
        /// Used as a pause after opening the mixer and after each property read.
        /// </summary>
        private static readonly TimeSpan SleepTime = TimeSpan.FromMilliseconds(5);

        /// <summary>
        /// Failures are not thrown. They are stored in ErrorCode, so check it after CreateAsync.
        /// </summary>
        private HpiMixer(IntPtr systemHandle, uint? adapterIndex)
        {
            SubSystemHandle = systemHandle;
            // This check runs before the native open, so a null index never opens a mixer.
            if (adapterIndex == null)
            {
                throw new ArgumentNullException(nameof(adapterIndex));
            }
            // Narrowing to ushort in an unchecked context wraps large values: 65536 becomes 0 and
            // 65537 becomes 1.
            AdapterIndex = (ushort)adapterIndex;
            ErrorCode = Hpi_Pinvoke.HPI_MixerOpen(SubSystemHandle, AdapterIndex, out var mixerHandle);
            Handle = mixerHandle;

            Logger.Verbose(
                "subSystem = {SubSys}, adapterIndex = {AdapterIndex}, output mixer = {Mixer} - errorCode = {Err}",
                Logger.LogParams(SubSystemHandle, adapterIndex, Handle, ErrorCode));
        }

        /// <summary>
        /// Create <see cref="HpiMixer"/>
        /// </summary>
        /// <param name="systemHandle"><see cref="IntPtr"/> the subsystem handle</param>
        /// <param name="adapterIndex"><see cref="uint"/> the adapter index</param>
        public static async Task<HpiMixer> CreateAsync(IntPtr systemHandle, uint? adapterIndex)
        {
            var mixer = new HpiMixer(systemHandle, adapterIndex);
            await Task.Delay(SleepTime).ConfigureAwait(false);
            return mixer;
        }

        /// <summary>
        /// Gets the handle for the subsystem that this adapter is a part of.
        /// </summary>
        public IntPtr SubSystemHandle { get; }

        /// <summary>
        /// Gets the index this adapter is defined in.
        /// </summary>
        public ushort AdapterIndex { get; }

        /// <summary>
        /// Gets the handle for this mixer.
        /// </summary>
        public uint Handle { get; }
        
        /// <summary>
        /// Gets the last known error code.
        /// </summary>
        public ushort ErrorCode { get; private set; }
        
        /// <summary>
        /// Gets raw data about the device.
        /// </summary>
        /// <param name="property">The numerical type to request. This is pulled from the <see cref="HPI_ADAPTER_PROPERTIES"/> enumeration.</param>
        /// <returns>A tuple of the result parameters, where the first item is <c>HPI.Param1</c> and the second is the <c>HPI.Param2</c></returns>
        /// <remarks>
        /// This call is effectively identical to calling <see cref="Hpi_Pinvoke.HPI_AdapterGetProperty"/>
        /// </remarks>
        public async Task<Tuple<ushort, ushort>> GetPropertyAsync(HPI_ADAPTER_PROPERTIES property)
        {
            // The tuple is returned even when the call fails. Check ErrorCode before trusting
            // param1 and param2.
            ErrorCode = Hpi_Pinvoke.HPI_AdapterGetProperty(SubSystemHandle, AdapterIndex, (ushort)property,
                out var param1, out var param2);

            Logger.Verbose(
                "SubSystem = {SubSys}, AdapterIndex = {AdapterIndex}, output Param1 = {Param1}, output Param2 = {Param2}, ErroCode = {Err}",
                Logger.LogParams(SubSystemHandle, AdapterIndex, param1, param2, ErrorCode));

            await Task.Delay(SleepTime).ConfigureAwait(false);
            
            return new Tuple<ushort, ushort>(param1, param2);
        }

        private void ReleaseUnmanagedResources()
        {
            // Handle 0 is treated as never opened, so no close is attempted.
            if (Handle == 0)
            {
                return;
            }

            ErrorCode = Hpi_Pinvoke.HPI_MixerClose(SubSystemHandle, Handle);

            Logger.Verbose("SubSystem = {SubSys}, MixerHandle = {Mixer}", Logger.LogParams(SubSystemHandle, Handle));
        }

        /// <inheritdoc />
        public void Dispose()
        {
            ReleaseUnmanagedResources();
            // Once the mixer has been closed explicitly, the finalizer must not run it again.
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        ~HpiMixer()
        {
            Dispose();
        }
    }
}
