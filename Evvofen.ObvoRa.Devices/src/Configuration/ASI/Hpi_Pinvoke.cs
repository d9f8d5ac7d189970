/*
 * Offers one set of HPI entry points whatever the process bitness. Each call checks
 * Environment.Is64BitProcess and forwards unchanged to Hpi_Pinvoke64 or Hpi_Pinvoke32. Nothing is
 * stored here. Handles and pointers are handed back to the caller, who passes them into later
 * calls: HPI_SubSysCreate gives the subsystem pointer, HPI_MixerOpen the mixer handle, and
 * HPI_MixerGetControl or the block and parameter lookups the control and object handles. Most
 * wrappers return the ushort from the binding, and HPI_GetErrorText accepts a ushort of that type
 * to produce text.
 */
using System;
using System.Reflection;
using System.Text;

namespace Evvofen.ObvoRa.Devices.Configuration.ASI
{
	public static class Hpi_Pinvoke
	{
		#region SubSys

		/// <summary>
		/// The interface name arrives as raw bytes; nothing here encodes it or adds a terminator,
		/// so the caller must prepare the buffer.
		/// </summary>
		public static ushort HPI_SubSysSetHostNetworkInterface(IntPtr phSubSys, byte[] szInterface)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_SubSysSetHostNetworkInterface(phSubSys, szInterface);
			}
			return Hpi_Pinvoke32.HPI_SubSysSetHostNetworkInterface(phSubSys, szInterface);
		}

		/// <summary>
		/// The returned pointer is the first argument of the SubSys, Mixer and control wrappers,
		/// and is later handed to HPI_SubSysFree.
		/// </summary>
		public static IntPtr HPI_SubSysCreate()
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_SubSysCreate();
			}
			return Hpi_Pinvoke32.HPI_SubSysCreate();
		}

		/// <summary>
		/// The mixer handle comes back through the out parameter and is what HPI_MixerGetControl,
		/// HPI_MixerClose and the Object_Block wrappers take as hMixer.
		/// </summary>
		public static ushort HPI_MixerOpen(IntPtr subSys, ushort adapterIndex, out uint mixer)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_MixerOpen(subSys, adapterIndex, out mixer);
			}
			return Hpi_Pinvoke32.HPI_MixerOpen(subSys, adapterIndex, out mixer);
		}

		public static ushort HPI_MixerClose(IntPtr phSubSys, uint hMixer)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_MixerClose(phSubSys, hMixer);
			}
			return Hpi_Pinvoke32.HPI_MixerClose(phSubSys, hMixer);
		}

		/// <summary>
		/// The source and destination node type and index pairs select one control. The handle
		/// written to phControl is the hControl taken by the volume, meter, level, microphone and
		/// Cobranet wrappers.
		/// </summary>
		public static ushort HPI_MixerGetControl(IntPtr phSubSys, uint hMixer, ushort wSrcNodeType, ushort wSrcNodeTypeIndex, ushort wDstNodeType, ushort wDstNodeTypeIndex, ushort wControlType, out uint phControl)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_MixerGetControl(phSubSys, hMixer, wSrcNodeType, wSrcNodeTypeIndex, wDstNodeType, wDstNodeTypeIndex, wControlType, out phControl);
			}
			return Hpi_Pinvoke32.HPI_MixerGetControl(phSubSys, hMixer, wSrcNodeType, wSrcNodeTypeIndex, wDstNodeType, wDstNodeTypeIndex, wControlType, out phControl);
		}

		/// <summary>
		/// No array length is passed, so the array must already hold as many entries as the native
		/// call reads.
		/// </summary>
		public static ushort HPI_VolumeSetGain(IntPtr phSubSys, uint hControl, short[] anGain0_01dB)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_VolumeSetGain(phSubSys, hControl, anGain0_01dB);
			}
			return Hpi_Pinvoke32.HPI_VolumeSetGain(phSubSys, hControl, anGain0_01dB);
		}

		/// <summary>
		/// The native call writes into the caller's array. A short[] is blittable, so interop pins
		/// it and the written values are visible after return.
		/// </summary>
		public static ushort HPI_VolumeGetGain(IntPtr phSubSys, uint hControl, short[] anGain0_01dB)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_VolumeGetGain(phSubSys, hControl, anGain0_01dB);
			}
			return Hpi_Pinvoke32.HPI_VolumeGetGain(phSubSys, hControl, anGain0_01dB);
		}

		/// <summary>
		/// Attack and decay are passed through without range checks.
		/// </summary>
		public static ushort HPI_MeterSetRmsBallistics(IntPtr phSubSys, uint hControl, ushort nAttack, ushort nDecay)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_MeterSetRmsBallistics(phSubSys, hControl, nAttack, nDecay);
			}
			return Hpi_Pinvoke32.HPI_MeterSetRmsBallistics(phSubSys, hControl, nAttack, nDecay);
		}

		/// <summary>
		/// The RMS readings are written into the caller-allocated array, which must be sized before
		/// the call because no length is passed.
		/// </summary>
		public static ushort HPI_MeterGetRms(IntPtr phSubSys, uint hControl, short[] anRmsdB)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_MeterGetRms(phSubSys, hControl, anRmsdB);
			}
			return Hpi_Pinvoke32.HPI_MeterGetRms(phSubSys, hControl, anRmsdB);
		}

		/// <summary>
		/// dwMaxByteCount bounds the read, and pdwByteCount receives the count actually read.
		/// pbData must hold at least dwMaxByteCount bytes.
		/// </summary>
		public static ushort HPI_Cobranet_HmiRead(IntPtr phSubSys, uint hControl, uint dwHmiAddress, uint dwMaxByteCount, out uint pdwByteCount, byte[] pbData)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Cobranet_HmiRead(phSubSys, hControl, dwHmiAddress, dwMaxByteCount, out pdwByteCount, pbData);
			}
			return Hpi_Pinvoke32.HPI_Cobranet_HmiRead(phSubSys, hControl, dwHmiAddress, dwMaxByteCount, out pdwByteCount, pbData);
		}

		/// <summary>
		/// The same dwMaxByteCount argument gives the length of pbData to write.
		/// </summary>
		public static ushort HPI_Cobranet_HmiWrite(IntPtr phSubSys, uint hControl, uint dwHmiAddress, uint dwMaxByteCount, byte[] pbData)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Cobranet_HmiWrite(phSubSys, hControl, dwHmiAddress, dwMaxByteCount, pbData);
			}
			return Hpi_Pinvoke32.HPI_Cobranet_HmiWrite(phSubSys, hControl, dwHmiAddress, dwMaxByteCount, pbData);
		}

		/// <summary>
		/// The address travels as a uint, and the ref parameter means the caller's variable is
		/// overwritten with the value read.
		/// </summary>
		public static ushort HPI_Cobranet_GetIPaddress(IntPtr phSubSys, uint hControl, ref uint ipAddress)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Cobranet_GetIPaddress(phSubSys, hControl, ref ipAddress);
			}
			return Hpi_Pinvoke32.HPI_Cobranet_GetIPaddress(phSubSys, hControl, ref ipAddress);
		}

		/// <summary>
		/// The Set variants take the address by value, while the Get variants return it through
		/// ref.
		/// </summary>
		public static ushort HPI_Cobranet_SetIPaddress(IntPtr phSubSys, uint hControl, uint ipAddress)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Cobranet_SetIPaddress(phSubSys, hControl, ipAddress);
			}
			return Hpi_Pinvoke32.HPI_Cobranet_SetIPaddress(phSubSys, hControl, ipAddress);
		}

		/// <summary>
		/// This reads the static address into the caller's variable, in the same uint form as the
		/// current-address getter.
		/// </summary>
		public static ushort HPI_Cobranet_GetStaticIPaddress(IntPtr phSubSys, uint hControl, ref uint ipAddress)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Cobranet_GetStaticIPaddress(phSubSys, hControl, ref ipAddress);
			}
			return Hpi_Pinvoke32.HPI_Cobranet_GetStaticIPaddress(phSubSys, hControl, ref ipAddress);
		}

		public static ushort HPI_Cobranet_SetStaticIPaddress(IntPtr phSubSys, uint hControl, uint ipAddress)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Cobranet_SetStaticIPaddress(phSubSys, hControl, ipAddress);
			}
			return Hpi_Pinvoke32.HPI_Cobranet_SetStaticIPaddress(phSubSys, hControl, ipAddress);
		}

		/// <summary>
		/// This returns no status, so a failure here cannot be reported to the caller.
		/// </summary>
		public static void HPI_SubSysFree(IntPtr subSys)
		{
			if (Environment.Is64BitProcess)
			{
				Hpi_Pinvoke64.HPI_SubSysFree(subSys);
				return;
			}
			Hpi_Pinvoke32.HPI_SubSysFree(subSys);
		}

		/// <summary>
		/// The handle is produced entirely by the native side; the URI string is passed with the
		/// binding's default marshaling.
		/// </summary>
		public static ushort HPI_Object_UriToHandle(string uri, out uint objectHandle)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Object_UriToHandle(uri, out objectHandle);
			}
			return Hpi_Pinvoke32.HPI_Object_UriToHandle(uri, out objectHandle);
		}

		/// <summary>
		/// The native code writes the text into the StringBuilder's buffer, whose size is set by
		/// its capacity, so the caller must set that capacity first.
		/// </summary>
		public static void HPI_GetErrorText(ushort error, StringBuilder errText)
		{
			if (Environment.Is64BitProcess)
			{
				Hpi_Pinvoke64.HPI_GetErrorText(error, errText);
				return;
			}
			Hpi_Pinvoke32.HPI_GetErrorText(error, errText);
		}

		/// <summary>
		/// The count is an int, matching the int iterator taken by HPI_SubSysGetAdapter.
		/// </summary>
		public static ushort HPI_SubSysGetNumAdapters(IntPtr subSys, out int numAdapters)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_SubSysGetNumAdapters(subSys, out numAdapters);
			}
			return Hpi_Pinvoke32.HPI_SubSysGetNumAdapters(subSys, out numAdapters);
		}

		/// <summary>
		/// adapterIndex comes back as uint, while HPI_MixerOpen and the adapter property wrappers
		/// take ushort, so callers narrow it.
		/// </summary>
		public static ushort HPI_SubSysGetAdapter(IntPtr subSys, int iterator, out uint adapterIndex, out ushort adapterType)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_SubSysGetAdapter(subSys, iterator, out adapterIndex, out adapterType);
			}
			return Hpi_Pinvoke32.HPI_SubSysGetAdapter(subSys, iterator, out adapterIndex, out adapterType);
		}

		/// <summary>
		/// The version comes back as a raw uint and is not decoded here.
		/// </summary>
		public static ushort HPI_SubSysGetVersionEx(IntPtr subSys, out uint version)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_SubSysGetVersionEx(subSys, out version);
			}
			return Hpi_Pinvoke32.HPI_SubSysGetVersionEx(subSys, out version);
		}

		#endregion

		#region Adapter

		/// <summary>
		/// Reads an adapter property.
		/// </summary>
		/// <param name="subSys">Pointer to subsystem handle</param> 
		/// <param name="adapterIndex">Adapter index. Should be zero for adapters with a single adapter module.</param>
		/// <param name="property">Adapter property to retrieve.</param>
		/// <param name="param1">Parameter 1 of the property.</param>
		/// <param name="param2">Parameter 2 of the property.</param>
		/// <returns></returns>
		public static ushort HPI_AdapterGetProperty(IntPtr subSys, ushort adapterIndex, ushort property, out ushort param1, out ushort param2)
		{
			// Both out parameters are assigned by whichever binding runs, so they are always set
			// on return.
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_AdapterGetProperty(subSys, adapterIndex, property, out param1, out param2);
			}
			return Hpi_Pinvoke32.HPI_AdapterGetProperty(subSys, adapterIndex, property, out param1, out param2);
		}

		/// <summary>
		/// Sets an adapter property.
		/// </summary>
		/// <param name="subSys">Pointer to subsystem handle.</param>
		/// <param name="adapterIndex">Adapter index. Should be zero for adapters with a single adapter module.</param>
		/// <param name="property">Adapter property to set.</param>
		/// <param name="param1">Parameter 1.</param>
		/// <param name="param2">Parameter 2.</param>
		/// <returns></returns>
		public static ushort HPI_AdapterSetProperty(IntPtr subSys, ushort adapterIndex, ushort property, ushort param1, ushort param2)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_AdapterSetProperty(subSys, adapterIndex, property, param1, param2);
			}
			return Hpi_Pinvoke32.HPI_AdapterSetProperty(subSys, adapterIndex, property, param1, param2);
		}

		#endregion

		#region Level

		/// <summary>
		/// Level gain uses the same caller-sized short[] shape as the volume wrappers.
		/// </summary>
		public static ushort HPI_LevelSetGain(IntPtr phSubSys, uint hControl, short[] anGain0_01dB)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_LevelSetGain(phSubSys, hControl, anGain0_01dB);
			}
			return Hpi_Pinvoke32.HPI_LevelSetGain(phSubSys, hControl, anGain0_01dB);
		}

		/// <summary>
		/// The read-back fills the caller's array in place and has no length check.
		/// </summary>
		public static ushort HPI_LevelGetGain(IntPtr phSubSys, uint hControl, short[] anGain0_01dB)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_LevelGetGain(phSubSys, hControl, anGain0_01dB);
			}
			return Hpi_Pinvoke32.HPI_LevelGetGain(phSubSys, hControl, anGain0_01dB);
		}

		#endregion

		#region Microphone

		/// <summary>
		/// The on/off flag is a ushort rather than a bool, and is passed through unchanged.
		/// </summary>
		public static ushort HPI_Microphone_SetPhantomPower(IntPtr phSubSys, uint hControl, ushort wOnOff)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Microphone_SetPhantomPower(phSubSys, hControl, wOnOff);
			}
			return Hpi_Pinvoke32.HPI_Microphone_SetPhantomPower(phSubSys, hControl, wOnOff);
		}

		public static ushort HPI_Microphone_GetPhantomPower(IntPtr phSubSys, uint hControl, out ushort pwOnOff)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Microphone_GetPhantomPower(phSubSys, hControl, out pwOnOff);
			}
			return Hpi_Pinvoke32.HPI_Microphone_GetPhantomPower(phSubSys, hControl, out pwOnOff);
		}
		#endregion


		#region New

		/// <summary>
		/// param_count is both input and output. As nuint its width follows the process bitness: 4
		/// bytes in a 32-bit process and 8 in a 64-bit one.
		/// </summary>
		public static ushort HPI_Object_BlockParameters(uint hMixer, uint block, out uint parameters, ref nuint param_count)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Object_BlockParameters(hMixer, block, out parameters, ref param_count);
			}
			return Hpi_Pinvoke32.HPI_Object_BlockParameters(hMixer, block, out parameters, ref param_count);
		}

		/// <summary>
		/// block_name is sent as given; any encoding or terminator must already be in the array.
		/// </summary>
		public static ushort HPI_Object_BlockHandle(uint hMixer, ushort wSrcNodeType, ushort wSrcNodeTypeIndex, ushort wDstNodeType, ushort wDstNodeTypeIndex, byte[] block_name, out uint phBlock)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Object_BlockHandle(hMixer, wSrcNodeType, wSrcNodeTypeIndex, wDstNodeType, wDstNodeTypeIndex, block_name, out phBlock);
			}
			return Hpi_Pinvoke32.HPI_Object_BlockHandle(hMixer, wSrcNodeType, wSrcNodeTypeIndex, wDstNodeType, wDstNodeTypeIndex, block_name, out phBlock);
		}

		/// <summary>
		/// The parameter handle is looked up under a block handle from HPI_Object_BlockHandle,
		/// within the same mixer.
		/// </summary>
		public static ushort HPI_Object_ParameterHandle(uint hMixer, uint hBlock, byte[] parameter_name, out uint phParameter)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Object_ParameterHandle(hMixer, hBlock, parameter_name, out phParameter);
			}
			return Hpi_Pinvoke32.HPI_Object_ParameterHandle(hMixer, hBlock, parameter_name, out phParameter);
		}

		/// <summary>
		/// This overload takes a raw uint type with a native-sized count and size; the EntityType
		/// overload below takes uint count and size instead.
		/// </summary>
		public static ushort HPI_Object_GetValue(uint h, uint type, nuint count, IntPtr value, nuint value_size)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Object_GetValue(h, type, count, value, value_size);
			}
			return Hpi_Pinvoke32.HPI_Object_GetValue(h, type, count, value, value_size);
		}

		/// <summary>
		/// Returns the parameter settings associated with a particular OBJECT_BLOCK.
		/// </summary>
		/// <param name="objectHandle">Handle of block to query</param>
		/// <param name="type">Desired type to request</param>
		/// <param name="count">Desired count to request</param>
		/// <param name="value">Pointer to the buffer that where the sub-block values will be stored</param>
		/// <param name="valueSize">Size in bytes of the value parameter</param>
		/// <returns></returns>
		public static ushort HPI_Object_GetValue(uint objectHandle, EntityType type, uint count, IntPtr value, uint valueSize)
		{
			// value points to caller-owned memory of at least valueSize bytes, which the native
			// side fills.
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Object_GetValue(objectHandle, type, count, value, valueSize);
			}
			return Hpi_Pinvoke32.HPI_Object_GetValue(objectHandle, type, count, value, valueSize);
		}

		/// <summary>
		/// The raw-uint setter mirrors the getter above, with native-sized count and size.
		/// </summary>
		public static ushort HPI_Object_SetValue(uint h, uint type, nuint count, IntPtr value, nuint value_size)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Object_SetValue(h, type, count, value, value_size);
			}
			return Hpi_Pinvoke32.HPI_Object_SetValue(h, type, count, value, value_size);
		}

		/// <summary>
		/// Sets the parameter setting(s) associated with a particular OBJECT_BLOCK.
		/// </summary>
		/// <param name="objectHandle"></param>
		/// <param name="type"></param>
		/// <param name="count"></param>
		/// <param name="value"></param>
		/// <param name="valueSize"></param>
		/// <returns></returns>
		public static ushort HPI_Object_SetValue(uint objectHandle, EntityType type, uint count, IntPtr value, uint valueSize)
		{
			// The values are read from the caller's buffer at value, whose size in bytes is given
			// by valueSize.
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Object_SetValue(objectHandle, type, count, value, valueSize);
			}
			return Hpi_Pinvoke32.HPI_Object_SetValue(objectHandle, type, count, value, valueSize);
		}

		/// <summary>
		/// value_size and value_count are both passed by ref, so the native call can change both.
		/// </summary>
		public static ushort HPI_Object_GetInfo(uint hObject, uint type, uint role, IntPtr value, ref nuint value_size, ref nuint value_count)
		{
			if (Environment.Is64BitProcess)
			{
				return Hpi_Pinvoke64.HPI_Object_GetInfo(hObject, type, role, value, ref value_size, ref value_count);
			}
			return Hpi_Pinvoke32.HPI_Object_GetInfo(hObject, type, role, value, ref value_size, ref value_count);
		}

		#endregion
	}
}
