/*
 * Contract for a DSP object that exposes a settable path, a read-only type and a reassignable MIB.
 */
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using System;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet.Dsp
{
	public interface IDspObject
	{
		string Path { get; set; }

		string Type { get; }

		CobranetDspMib Mib { get; set; }
	}
}
