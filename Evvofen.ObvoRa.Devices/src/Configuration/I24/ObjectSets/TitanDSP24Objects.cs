/*
 * Extends the sixteen-channel Titan object set to twenty-four channels by creating six DSP objects
 * for each of channels 17 to 24, each bound to a fixed 16-bit handle. The constructor registers
 * all forty-eight in the inherited Objects collection, keyed by handle. Five overridden properties
 * hand out typed groups. Each first yields the base class's sequence, then the eight new objects
 * of that kind in channel order. Remote room inputs are registered but exposed by none of these
 * properties.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.ObjectSets
{
	/// <summary>
	/// Adds only channels 17 to 24; everything for channels 1 to 16 comes from TitanDSP16Objects,
	/// and the same six-object layout repeats for each new channel.
	/// </summary>
	public class TitanDSP24Objects : TitanDSP16Objects
	{
		/// <summary>
		/// Each channel's handles sit at fixed offsets from its page bus input handle: mixer output
		/// +1, local room +2, remote room +3, test insert +8, meter +0x11. For channel 17 that
		/// gives 0xECCE, 0xECCF, 0xECD0, 0xECD1, 0xECD6 and 0xECDF.
		/// </summary>
		private readonly DuckableObjectInput channel17PageBusInput = new DuckableObjectInput(0xECCE);

		private readonly OutputGainControl channel17MixerOutput = new OutputGainControl(0xECCF);

		private readonly DuckableObjectInput channel17LocalRoomInput = new DuckableObjectInput(0xECD0);

		/// <summary>
		/// Remote room inputs appear in none of the enumerations below, so code here reaches them
		/// only through Objects by handle.
		/// </summary>
		private readonly DuckableObjectInput channel17RemoteRoomInput = new DuckableObjectInput(0xECD1);

		private readonly TestInsert channel17TestInsert = new TestInsert(0xECD6);

		private readonly PeakAudiometer channel17Meter = new PeakAudiometer(0xECDF);

		/// <summary>
		/// Channel 18 starts 0x14 above channel 17 (0xECCE + 0x14 = 0xECE2), and every later
		/// channel keeps that stride, so channel 24's page bus input is 0xECCE + 7 × 0x14 = 0xED5A.
		/// </summary>
		private readonly DuckableObjectInput channel18PageBusInput = new DuckableObjectInput(0xECE2);

		private readonly OutputGainControl channel18MixerOutput = new OutputGainControl(0xECE3);

		private readonly DuckableObjectInput channel18LocalRoomInput = new DuckableObjectInput(0xECE4);

		private readonly DuckableObjectInput channel18RemoteRoomInput = new DuckableObjectInput(0xECE5);

		private readonly TestInsert channel18TestInsert = new TestInsert(0xECEA);

		private readonly PeakAudiometer channel18Meter = new PeakAudiometer(0xECF3);

		private readonly DuckableObjectInput channel19PageBusInput = new DuckableObjectInput(0xECF6);

		private readonly OutputGainControl channel19MixerOutput = new OutputGainControl(0xECF7);

		private readonly DuckableObjectInput channel19LocalRoomInput = new DuckableObjectInput(0xECF8);

		private readonly DuckableObjectInput channel19RemoteRoomInput = new DuckableObjectInput(0xECF9);

		private readonly TestInsert channel19TestInsert = new TestInsert(0xECFE);

		private readonly PeakAudiometer channel19Meter = new PeakAudiometer(0xED07);

		private readonly DuckableObjectInput channel20PageBusInput = new DuckableObjectInput(0xED0A);

		private readonly OutputGainControl channel20MixerOutput = new OutputGainControl(0xED0B);

		private readonly DuckableObjectInput channel20LocalRoomInput = new DuckableObjectInput(0xED0C);

		private readonly DuckableObjectInput channel20RemoteRoomInput = new DuckableObjectInput(0xED0D);

		private readonly TestInsert channel20TestInsert = new TestInsert(0xED12);

		private readonly PeakAudiometer channel20Meter = new PeakAudiometer(0xED1B);

		private readonly DuckableObjectInput channel21PageBusInput = new DuckableObjectInput(0xED1E);

		private readonly OutputGainControl channel21MixerOutput = new OutputGainControl(0xED1F);

		private readonly DuckableObjectInput channel21LocalRoomInput = new DuckableObjectInput(0xED20);

		private readonly DuckableObjectInput channel21RemoteRoomInput = new DuckableObjectInput(0xED21);

		private readonly TestInsert channel21TestInsert = new TestInsert(0xED26);

		private readonly PeakAudiometer channel21Meter = new PeakAudiometer(0xED2F);

		private readonly DuckableObjectInput channel22PageBusInput = new DuckableObjectInput(0xED32);

		private readonly OutputGainControl channel22MixerOutput = new OutputGainControl(0xED33);

		private readonly DuckableObjectInput channel22LocalRoomInput = new DuckableObjectInput(0xED34);

		private readonly DuckableObjectInput channel22RemoteRoomInput = new DuckableObjectInput(0xED35);

		private readonly TestInsert channel22TestInsert = new TestInsert(0xED3A);

		private readonly PeakAudiometer channel22Meter = new PeakAudiometer(0xED43);

		private readonly DuckableObjectInput channel23PageBusInput = new DuckableObjectInput(0xED46);

		private readonly OutputGainControl channel23MixerOutput = new OutputGainControl(0xED47);

		private readonly DuckableObjectInput channel23LocalRoomInput = new DuckableObjectInput(0xED48);

		private readonly DuckableObjectInput channel23RemoteRoomInput = new DuckableObjectInput(0xED49);

		private readonly TestInsert channel23TestInsert = new TestInsert(0xED4E);

		private readonly PeakAudiometer channel23Meter = new PeakAudiometer(0xED57);

		private readonly DuckableObjectInput channel24PageBusInput = new DuckableObjectInput(0xED5A);

		private readonly OutputGainControl channel24MixerOutput = new OutputGainControl(0xED5B);

		private readonly DuckableObjectInput channel24LocalRoomInput = new DuckableObjectInput(0xED5C);

		private readonly DuckableObjectInput channel24RemoteRoomInput = new DuckableObjectInput(0xED5D);

		private readonly TestInsert channel24TestInsert = new TestInsert(0xED62);

		/// <summary>
		/// The meter has the highest offset in each channel, so channel 24's meter at 0xED6B
		/// (0xED5A + 0x11) is the top handle this class adds.
		/// </summary>
		private readonly PeakAudiometer channel24Meter = new PeakAudiometer(0xED6B);

		/// <summary>
		/// Each override is an iterator, so nothing runs until a caller enumerates it, and every
		/// enumeration walks the base sequence again rather than reusing a stored list.
		/// </summary>
		public override IEnumerable<DuckableObjectInput> PageBusInputs
		{
			get
			{
				// Base items come first, so the new channels are appended after the
				// sixteen-channel sequence without reordering it, and a caller counting items gets
				// the base count plus eight.
				foreach (DuckableObjectInput pageBusInput in base.PageBusInputs)
					yield return pageBusInput;
				yield return channel17PageBusInput;
				yield return channel18PageBusInput;
				yield return channel19PageBusInput;
				yield return channel20PageBusInput;
				yield return channel21PageBusInput;
				yield return channel22PageBusInput;
				yield return channel23PageBusInput;
				yield return channel24PageBusInput;
			}
		}

		/// <summary>
		/// Lines up with PageBusInputs position by position for the new items: the k-th object
		/// added after the base sequence belongs to the same channel in both.
		/// </summary>
		public override IEnumerable<OutputGainControl> MixerOutputs
		{
			get
			{
				foreach (OutputGainControl mixerOutput in base.MixerOutputs)
					yield return mixerOutput;
				yield return channel17MixerOutput;
				yield return channel18MixerOutput;
				yield return channel19MixerOutput;
				yield return channel20MixerOutput;
				yield return channel21MixerOutput;
				yield return channel22MixerOutput;
				yield return channel23MixerOutput;
				yield return channel24MixerOutput;
			}
		}

		/// <summary>
		/// This group is filled from the local room inputs of channels 17 to 24, appended after
		/// whatever the base yields.
		/// </summary>
		public override IEnumerable<DuckableObjectInput> BgmInputs
		{
			get
			{
				foreach (DuckableObjectInput bgmInput in base.BgmInputs)
					yield return bgmInput;
				yield return channel17LocalRoomInput;
				yield return channel18LocalRoomInput;
				yield return channel19LocalRoomInput;
				yield return channel20LocalRoomInput;
				yield return channel21LocalRoomInput;
				yield return channel22LocalRoomInput;
				yield return channel23LocalRoomInput;
				yield return channel24LocalRoomInput;
			}
		}

		/// <summary>
		/// Test inserts sit 8 above each channel's page bus handle, for example 0xED12 for channel
		/// 20 (0xED0A + 8).
		/// </summary>
		public override IEnumerable<TestInsert> TestInserts
		{
			get
			{
				foreach (TestInsert testInsert in base.TestInserts)
					yield return testInsert;
				yield return channel17TestInsert;
				yield return channel18TestInsert;
				yield return channel19TestInsert;
				yield return channel20TestInsert;
				yield return channel21TestInsert;
				yield return channel22TestInsert;
				yield return channel23TestInsert;
				yield return channel24TestInsert;
			}
		}

		/// <summary>
		/// Meters follow the same channel order, so channel 24's meter is the last item yielded.
		/// </summary>
		public override IEnumerable<PeakAudiometer> Meters
		{
			get
			{
				foreach (PeakAudiometer meter in base.Meters)
					yield return meter;
				yield return channel17Meter;
				yield return channel18Meter;
				yield return channel19Meter;
				yield return channel20Meter;
				yield return channel21Meter;
				yield return channel22Meter;
				yield return channel23Meter;
				yield return channel24Meter;
			}
		}

		/// <summary>
		/// In C#, the field initializers above run before the base constructor, so all forty-eight
		/// objects already exist during base construction. This body runs after the base
		/// constructor and adds them to Objects.
		/// </summary>
		public TitanDSP24Objects()
		{
			// Each object is keyed by its own Handle, so a lookup by handle returns the same
			// instance the properties yield. The handles added here are all distinct from one
			// another, so any new object needs a handle that clashes with none already in Objects.
			Objects.Add(channel17PageBusInput.Handle, channel17PageBusInput);
			Objects.Add(channel17MixerOutput.Handle, channel17MixerOutput);
			Objects.Add(channel17LocalRoomInput.Handle, channel17LocalRoomInput);
			Objects.Add(channel17RemoteRoomInput.Handle, channel17RemoteRoomInput);
			Objects.Add(channel17TestInsert.Handle, channel17TestInsert);
			Objects.Add(channel17Meter.Handle, channel17Meter);
			Objects.Add(channel18PageBusInput.Handle, channel18PageBusInput);
			Objects.Add(channel18MixerOutput.Handle, channel18MixerOutput);
			Objects.Add(channel18LocalRoomInput.Handle, channel18LocalRoomInput);
			Objects.Add(channel18RemoteRoomInput.Handle, channel18RemoteRoomInput);
			Objects.Add(channel18TestInsert.Handle, channel18TestInsert);
			Objects.Add(channel18Meter.Handle, channel18Meter);
			Objects.Add(channel19PageBusInput.Handle, channel19PageBusInput);
			Objects.Add(channel19MixerOutput.Handle, channel19MixerOutput);
			Objects.Add(channel19LocalRoomInput.Handle, channel19LocalRoomInput);
			Objects.Add(channel19RemoteRoomInput.Handle, channel19RemoteRoomInput);
			Objects.Add(channel19TestInsert.Handle, channel19TestInsert);
			Objects.Add(channel19Meter.Handle, channel19Meter);
			Objects.Add(channel20PageBusInput.Handle, channel20PageBusInput);
			Objects.Add(channel20MixerOutput.Handle, channel20MixerOutput);
			Objects.Add(channel20LocalRoomInput.Handle, channel20LocalRoomInput);
			Objects.Add(channel20RemoteRoomInput.Handle, channel20RemoteRoomInput);
			Objects.Add(channel20TestInsert.Handle, channel20TestInsert);
			Objects.Add(channel20Meter.Handle, channel20Meter);
			Objects.Add(channel21PageBusInput.Handle, channel21PageBusInput);
			Objects.Add(channel21MixerOutput.Handle, channel21MixerOutput);
			Objects.Add(channel21LocalRoomInput.Handle, channel21LocalRoomInput);
			Objects.Add(channel21RemoteRoomInput.Handle, channel21RemoteRoomInput);
			Objects.Add(channel21TestInsert.Handle, channel21TestInsert);
			Objects.Add(channel21Meter.Handle, channel21Meter);
			Objects.Add(channel22PageBusInput.Handle, channel22PageBusInput);
			Objects.Add(channel22MixerOutput.Handle, channel22MixerOutput);
			Objects.Add(channel22LocalRoomInput.Handle, channel22LocalRoomInput);
			Objects.Add(channel22RemoteRoomInput.Handle, channel22RemoteRoomInput);
			Objects.Add(channel22TestInsert.Handle, channel22TestInsert);
			Objects.Add(channel22Meter.Handle, channel22Meter);
			Objects.Add(channel23PageBusInput.Handle, channel23PageBusInput);
			Objects.Add(channel23MixerOutput.Handle, channel23MixerOutput);
			Objects.Add(channel23LocalRoomInput.Handle, channel23LocalRoomInput);
			Objects.Add(channel23RemoteRoomInput.Handle, channel23RemoteRoomInput);
			Objects.Add(channel23TestInsert.Handle, channel23TestInsert);
			Objects.Add(channel23Meter.Handle, channel23Meter);
			// Registration order is channel first, then object kind, matching the field list. It
			// has no effect on the enumerations, which name the fields directly.
			Objects.Add(channel24PageBusInput.Handle, channel24PageBusInput);
			Objects.Add(channel24MixerOutput.Handle, channel24MixerOutput);
			Objects.Add(channel24LocalRoomInput.Handle, channel24LocalRoomInput);
			Objects.Add(channel24RemoteRoomInput.Handle, channel24RemoteRoomInput);
			Objects.Add(channel24TestInsert.Handle, channel24TestInsert);
			Objects.Add(channel24Meter.Handle, channel24Meter);
		}
	}
}
