/*
 * Declares stdcall P/Invoke entry points into asihpi64.dll for driving an audio adapter through
 * subsystem, mixer and object handles. HPI_SubSysCreate yields the subsystem pointer that most
 * calls take and that HPI_SubSysFree releases. HPI_MixerOpen yields a mixer handle, and
 * HPI_MixerGetControl turns node and control types into control handles for the gain, meter,
 * CobraNet and microphone calls. The HPI_Object_* calls work from mixer, block or URI handles
 * instead of the subsystem pointer. Apart from the create, free and error-text calls, each returns
 * a ushort status that HPI_GetErrorText can turn into text.
 */
using Evvofen.ObvoRa.Logging;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace Evvofen.ObvoRa.Devices.Configuration.ASI
{
    /// <summary>
    /// Holds no state of its own; the caller owns every handle these calls return and decides when
    /// it is closed or freed.
    /// </summary>
    internal static class Hpi_Pinvoke64
    {
        /// <summary>
        /// Used to specify the network interface that the HPI should use when communicating with the MXp DSP. 
        /// This need only be called once at the start of the app as the host will store and use the setting for the life of the process.
        /// Actual implementation that represents the ushort HPI_SubSysSetHostNetworkInterface(HPI_SUBSYS_HANDLE phSubSys, char* szInterface))
        /// </summary>
        /// <param name="szInterface">IP address of the local interface to use i.e "192.168.1.106"</param>
        /// <returns>Returns an HPI error code</returns>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        [SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_SubSysSetHostNetworkInterface(IntPtr phSubSys, byte[] szInterface);

        /// <summary>
        /// Returns the subsystem pointer passed as the first argument to the adapter, mixer and
        /// control calls; release it with HPI_SubSysFree.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr HPI_SubSysCreate();

        /// <summary>
        /// The mixer handle written to the out parameter is the hMixer expected by
        /// HPI_MixerGetControl, HPI_MixerClose and the HPI_Object_Block* calls.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        // in C++ code it's declared as .. (HPI_SUBSYS_HANDLE phSubSys, UINT32 AdapterIndex, UINT32* phMixer )
        public static extern ushort HPI_MixerOpen(IntPtr subSys, ushort adapterIndex, out uint mixer);

        /// <summary>
        /// Takes the same subsystem pointer and the hMixer obtained from HPI_MixerOpen.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_MixerClose(IntPtr phSubSys, uint hMixer);

        /// <summary>
        /// Finds a control from its source node type and index, destination node type and index,
        /// and control type, and writes that control's handle to phControl.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_MixerGetControl(IntPtr phSubSys, uint hMixer, ushort wSrcNodeType, ushort wSrcNodeTypeIndex, ushort wDstNodeType, ushort wDstNodeTypeIndex, ushort wControlType, out uint phControl);

        /// <summary>
        /// The array is passed as a bare pointer with no length, so the caller must size it for
        /// every value the control reads.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_VolumeSetGain(IntPtr phSubSys, uint hControl, [MarshalAs(UnmanagedType.LPArray)] short[] anGain0_01dB);

        /// <summary>
        /// The short array is blittable, so it is pinned during the call and the values read back
        /// land in the caller's array; SuppressUnmanagedCodeSecurity skips the per-call security
        /// stack walk.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        [SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_VolumeGetGain(IntPtr phSubSys, uint hControl, [MarshalAs(UnmanagedType.LPArray)] short[] anGain0_01dB);

        /// <summary>
        /// Attack and decay are passed through unchanged as ushort values.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_MeterSetRmsBallistics(IntPtr phSubSys, uint hControl, ushort nAttack, ushort nDecay);

        /// <summary>
        /// The meter writes its readings into the caller's array, which must hold as many entries
        /// as the meter reports.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_MeterGetRms(IntPtr phSubSys, uint hControl, [MarshalAs(UnmanagedType.LPArray)] short[] anRmsdB);

        /// <summary>
        /// Reads at most dwMaxByteCount bytes from the HMI address into pbData and reports the
        /// actual count in pdwByteCount, so pbData must be at least dwMaxByteCount long.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_Cobranet_HmiRead(IntPtr phSubSys, uint hControl, uint dwHmiAddress, uint dwMaxByteCount, out uint pdwByteCount, [MarshalAs(UnmanagedType.LPArray)] byte[] pbData);

        /// <summary>
        /// Sends dwMaxByteCount bytes taken from pbData to the HMI address.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_Cobranet_HmiWrite(IntPtr phSubSys, uint hControl, uint dwHmiAddress, uint dwMaxByteCount, [MarshalAs(UnmanagedType.LPArray)] byte[] pbData);

        /// <summary>
        /// The address is packed into a uint and passed by ref, so the caller's variable is read in
        /// and then overwritten.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_Cobranet_GetIPaddress(IntPtr phSubSys, uint hControl, ref uint ipAddress);

        /// <summary>
        /// Takes the address as a packed uint, in the same form that HPI_Cobranet_GetIPaddress
        /// returns.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_Cobranet_SetIPaddress(IntPtr phSubSys, uint hControl, uint ipAddress);

        /// <summary>
        /// Same ref round trip as HPI_Cobranet_GetIPaddress, for the static address.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_Cobranet_GetStaticIPaddress(IntPtr phSubSys, uint hControl, ref uint ipAddress);

        /// <summary>
        /// Takes the static address as a packed uint.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_Cobranet_SetStaticIPaddress(IntPtr phSubSys, uint hControl, uint ipAddress);

        /// <summary>
        /// Returns nothing, so a failed release cannot be detected here.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void HPI_SubSysFree(IntPtr subSys);

        /// <summary>
        /// The URI string is marshalled with the default ANSI charset; the handle returned can be
        /// used with the HPI_Object_GetValue and HPI_Object_SetValue overloads that take
        /// EntityType.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_Object_UriToHandle(string uri, out uint objectHandle);

        /// <summary>
        /// Native code writes into the StringBuilder's buffer without being told its size, so the
        /// caller must set a capacity large enough for the message.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void HPI_GetErrorText(ushort error, [MarshalAs(UnmanagedType.LPStr)] StringBuilder errText);

        /// <summary>
        /// The count it returns sets how many positions HPI_SubSysGetAdapter can walk.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_SubSysGetNumAdapters(IntPtr subSys, out int numAdapters);

        /// <summary>
        /// Each iterator position yields one adapter index and its adapter type.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_SubSysGetAdapter(IntPtr subSys, int iterator, out uint adapterIndex, out ushort adapterType);

        /// <summary>
        /// The version is returned as a single packed uint.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_SubSysGetVersionEx(IntPtr subSys, out uint version);

        /// <summary>
        /// Reads the property selected by its ushort code into two ushort outputs.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_AdapterGetProperty(IntPtr subSys, ushort adapterIndex, ushort property, out ushort param1, out ushort param2);

        /// <summary>
        /// Writes the two ushort parameters to the property selected by its ushort code.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_AdapterSetProperty(IntPtr subSys, ushort adapterIndex, ushort property, ushort param1, ushort param2);

        /// <summary>
        /// Same calling pattern and array sizing rule as HPI_VolumeSetGain, applied to a level
        /// control.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        [SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_LevelSetGain(IntPtr phSubSys, uint hControl, [MarshalAs(UnmanagedType.LPArray)] short[] anGain0_01dB);

        /// <summary>
        /// Results are written back into the caller's pinned array.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        [SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_LevelGetGain(IntPtr phSubSys, uint hControl, [MarshalAs(UnmanagedType.LPArray)] short[] anGain0_01dB);

        /// <summary>
        /// Switches phantom power with wOnOff passed as a ushort.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        [SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_Microphone_SetPhantomPower(IntPtr phSubSys, uint hControl, ushort wOnOff);

        /// <summary>
        /// The on/off state comes back as a ushort.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        [SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_Microphone_GetPhantomPower(IntPtr phSubSys, uint hControl, out ushort pwOnOff);

        /// <summary>
        /// param_count is passed by ref as a pointer-sized value, so it carries a count in and a
        /// count out.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        [SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_Object_BlockParameters(uint hMixer, uint block, out uint parameters, ref UIntPtr param_count);

        /// <summary>
        /// The block name is passed as raw bytes with no length, so the caller controls the
        /// encoding and the end marker; the handle returned is the hBlock expected by
        /// HPI_Object_ParameterHandle.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        [SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_Object_BlockHandle(uint hMixer, ushort wSrcNodeType, ushort wSrcNodeTypeIndex,
        ushort wDstNodeType, ushort wDstNodeTypeIndex,
        [MarshalAs(UnmanagedType.LPArray)] byte[] block_name, out uint phBlock);

        /// <summary>
        /// Needs the same hMixer and an hBlock from HPI_Object_BlockHandle; the parameter handle it
        /// returns feeds HPI_Object_GetValue and HPI_Object_SetValue.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        [SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_Object_ParameterHandle(uint hMixer, uint hBlock, [MarshalAs(UnmanagedType.LPArray)] byte[] parameter_name,
        out uint phParameter);

        /// <summary>
        /// value points to caller memory that must hold value_size bytes; the count and size are
        /// pointer-sized.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        [SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_Object_GetValue(uint h, uint type, UIntPtr count, IntPtr value, UIntPtr value_size);

        /// <summary>
        /// This overload binds to the same native function but takes an EntityType and uint sizes;
        /// the compiler picks the overload from the argument types.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_Object_GetValue(uint objectHandle, EntityType type, uint count, IntPtr value, uint valueSize);

        /// <summary>
        /// Writes value_size bytes from the memory at value; the EntityType overload, chosen by
        /// argument types.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern ushort HPI_Object_SetValue(uint objectHandle, EntityType type, uint count, IntPtr value, uint valueSize);

        /// <summary>
        /// The pointer-sized overload of HPI_Object_SetValue, taking a uint type.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        [SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_Object_SetValue(uint h, uint type, UIntPtr count, IntPtr value, UIntPtr value_size);

        /// <summary>
        /// value_size and value_count are passed by ref, so each carries a caller value in and the
        /// native result out.
        /// </summary>
        [DllImport(@"asihpi64.dll", CallingConvention = CallingConvention.StdCall)]
        [SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_Object_GetInfo(uint hObject, uint type, uint role, IntPtr value, ref UIntPtr value_size, ref UIntPtr value_count);
    }
}
