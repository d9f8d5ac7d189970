/*
 * Extends the 24-channel Titan object set with channels 25 through 32, each built from six
 * fixed-handle objects: a page-bus input, a mixer output gain control, local and remote room
 * inputs, a test insert and a peak meter. The constructor adds all 48 new objects to the inherited
 * Objects collection, keyed by their Handle, after the base set has registered its own. Five
 * overridden properties each replay the base class's sequence first and then append the matching
 * channel 25–32 objects in channel order. Callers walking these sequences therefore see the new
 * channels after every inherited item.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.I24.ObjectSets;

using System.Collections.Generic;

using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan;

/// <summary>
/// Supports 32 channel (25-32 added) Page/Remote systems for Titan Series Networked Transceivers.
/// Combination of previous object sets plus hardcoded objects.
/// </summary>
public class TitanDSP32Objects : TitanDSP24Objects
{
    /// <summary>
    /// Handles follow one layout per channel, counted from the page-bus input handle: mixer output
    /// +1, local room +2, remote room +3, test insert +8 and meter +0x11. For channel 25 that gives
    /// 0xED6E, 0xED6F, 0xED70, 0xED71, 0xED76 and 0xED7F.
    /// </summary>
    private readonly DuckableObjectInput channel25PageBusInput = new DuckableObjectInput(0xED6E);
    private readonly OutputGainControl channel25MixerOutput = new OutputGainControl(0xED6F);
    private readonly DuckableObjectInput channel25LocalRoomInput = new DuckableObjectInput(0xED70);
    private readonly DuckableObjectInput channel25RemoteRoomInput = new DuckableObjectInput(0xED71);
    /// <summary>
    /// The test insert and meter leave gaps after the room inputs (+4 to +7, then +9 to +0x10), so
    /// handles in this class are not contiguous.
    /// </summary>
    private readonly TestInsert channel25TestInsert = new TestInsert(0xED76);
    private readonly PeakAudiometer channel25Meter = new PeakAudiometer(0xED7F);
    /// <summary>
    /// Each channel starts 0x14 above the previous one, so channel 26 begins at 0xED6E + 0x14 =
    /// 0xED82. Keep that stride and the per-channel offsets when adding or correcting a handle, so
    /// the 48 values stay distinct from one another.
    /// </summary>
    private readonly DuckableObjectInput channel26PageBusInput = new DuckableObjectInput(0xED82);
    private readonly OutputGainControl channel26MixerOutput = new OutputGainControl(0xED83);
    private readonly DuckableObjectInput channel26LocalRoomInput = new DuckableObjectInput(0xED84);
    private readonly DuckableObjectInput channel26RemoteRoomInput = new DuckableObjectInput(0xED85);
    private readonly TestInsert channel26TestInsert = new TestInsert(0xED8A);
    private readonly PeakAudiometer channel26Meter = new PeakAudiometer(0xED93);
    private readonly DuckableObjectInput channel27PageBusInput = new DuckableObjectInput(0xED96);
    private readonly OutputGainControl channel27MixerOutput = new OutputGainControl(0xED97);
    private readonly DuckableObjectInput channel27LocalRoomInput = new DuckableObjectInput(0xED98);
    private readonly DuckableObjectInput channel27RemoteRoomInput = new DuckableObjectInput(0xED99);
    private readonly TestInsert channel27TestInsert = new TestInsert(0xED9E);
    private readonly PeakAudiometer channel27Meter = new PeakAudiometer(0xEDA7);
    private readonly DuckableObjectInput channel28PageBusInput = new DuckableObjectInput(0xEDAA);
    private readonly OutputGainControl channel28MixerOutput = new OutputGainControl(0xEDAB);
    private readonly DuckableObjectInput channel28LocalRoomInput = new DuckableObjectInput(0xEDAC);
    private readonly DuckableObjectInput channel28RemoteRoomInput = new DuckableObjectInput(0xEDAD);
    private readonly TestInsert channel28TestInsert = new TestInsert(0xEDB2);
    private readonly PeakAudiometer channel28Meter = new PeakAudiometer(0xEDBB);
    private readonly DuckableObjectInput channel29PageBusInput = new DuckableObjectInput(0xEDBE);
    private readonly OutputGainControl channel29MixerOutput = new OutputGainControl(0xEDBF);
    private readonly DuckableObjectInput channel29LocalRoomInput = new DuckableObjectInput(0xEDC0);
    private readonly DuckableObjectInput channel29RemoteRoomInput = new DuckableObjectInput(0xEDC1);
    private readonly TestInsert channel29TestInsert = new TestInsert(0xEDC6);
    private readonly PeakAudiometer channel29Meter = new PeakAudiometer(0xEDCF);
    private readonly DuckableObjectInput channel30PageBusInput = new DuckableObjectInput(0xEDD2);
    private readonly OutputGainControl channel30MixerOutput = new OutputGainControl(0xEDD3);
    private readonly DuckableObjectInput channel30LocalRoomInput = new DuckableObjectInput(0xEDD4);
    private readonly DuckableObjectInput channel30RemoteRoomInput = new DuckableObjectInput(0xEDD5);
    private readonly TestInsert channel30TestInsert = new TestInsert(0xEDDA);
    private readonly PeakAudiometer channel30Meter = new PeakAudiometer(0xEDE3);
    private readonly DuckableObjectInput channel31PageBusInput = new DuckableObjectInput(0xEDE6);
    private readonly OutputGainControl channel31MixerOutput = new OutputGainControl(0xEDE7);
    private readonly DuckableObjectInput channel31LocalRoomInput = new DuckableObjectInput(0xEDE8);
    private readonly DuckableObjectInput channel31RemoteRoomInput = new DuckableObjectInput(0xEDE9);
    private readonly TestInsert channel31TestInsert = new TestInsert(0xEDEE);
    private readonly PeakAudiometer channel31Meter = new PeakAudiometer(0xEDF7);
    /// <summary>
    /// Channel 32 begins at 0xED6E + 7 × 0x14 = 0xEDFA, and its meter at 0xEDFA + 0x11 = 0xEE0B is
    /// the highest handle declared here.
    /// </summary>
    private readonly DuckableObjectInput channel32PageBusInput = new DuckableObjectInput(0xEDFA);
    private readonly OutputGainControl channel32MixerOutput = new OutputGainControl(0xEDFB);
    private readonly DuckableObjectInput channel32LocalRoomInput = new DuckableObjectInput(0xEDFC);
    private readonly DuckableObjectInput channel32RemoteRoomInput = new DuckableObjectInput(0xEDFD);
    private readonly TestInsert channel32TestInsert = new TestInsert(0xEE02);
    private readonly PeakAudiometer channel32Meter = new PeakAudiometer(0xEE0B);

    /// <summary>
    /// C# runs the field initializers above before the base constructor, and runs this body after
    /// it. The new objects therefore exist even while the base constructor runs, and they enter
    /// Objects only after everything the base set registers there.
    /// </summary>
    public TitanDSP32Objects()
    {
        // Each object is stored under its own Handle, so code that has a handle can look up the
        // matching channel object through Objects.
        Objects.Add(channel25PageBusInput.Handle, this.channel25PageBusInput);
        Objects.Add(channel25MixerOutput.Handle, this.channel25MixerOutput);
        Objects.Add(channel25LocalRoomInput.Handle, this.channel25LocalRoomInput);
        // None of the overridden properties below returns the remote room inputs, so in this class
        // they are reached only through Objects by handle.
        Objects.Add(channel25RemoteRoomInput.Handle, this.channel25RemoteRoomInput);
        Objects.Add(channel25TestInsert.Handle, this.channel25TestInsert);
        Objects.Add(channel25Meter.Handle, this.channel25Meter);
        Objects.Add(channel26PageBusInput.Handle, this.channel26PageBusInput);
        Objects.Add(channel26MixerOutput.Handle, this.channel26MixerOutput);
        Objects.Add(channel26LocalRoomInput.Handle, this.channel26LocalRoomInput);
        Objects.Add(channel26RemoteRoomInput.Handle, this.channel26RemoteRoomInput);
        Objects.Add(channel26TestInsert.Handle, this.channel26TestInsert);
        Objects.Add(channel26Meter.Handle, this.channel26Meter);
        Objects.Add(channel27PageBusInput.Handle, this.channel27PageBusInput);
        Objects.Add(channel27MixerOutput.Handle, this.channel27MixerOutput);
        Objects.Add(channel27LocalRoomInput.Handle, this.channel27LocalRoomInput);
        Objects.Add(channel27RemoteRoomInput.Handle, this.channel27RemoteRoomInput);
        Objects.Add(channel27TestInsert.Handle, this.channel27TestInsert);
        Objects.Add(channel27Meter.Handle, this.channel27Meter);
        Objects.Add(channel28PageBusInput.Handle, this.channel28PageBusInput);
        Objects.Add(channel28MixerOutput.Handle, this.channel28MixerOutput);
        Objects.Add(channel28LocalRoomInput.Handle, this.channel28LocalRoomInput);
        Objects.Add(channel28RemoteRoomInput.Handle, this.channel28RemoteRoomInput);
        Objects.Add(channel28TestInsert.Handle, this.channel28TestInsert);
        Objects.Add(channel28Meter.Handle, this.channel28Meter);
        Objects.Add(channel29PageBusInput.Handle, this.channel29PageBusInput);
        Objects.Add(channel29MixerOutput.Handle, this.channel29MixerOutput);
        Objects.Add(channel29LocalRoomInput.Handle, this.channel29LocalRoomInput);
        Objects.Add(channel29RemoteRoomInput.Handle, this.channel29RemoteRoomInput);
        Objects.Add(channel29TestInsert.Handle, this.channel29TestInsert);
        Objects.Add(channel29Meter.Handle, this.channel29Meter);
        Objects.Add(channel30PageBusInput.Handle, this.channel30PageBusInput);
        Objects.Add(channel30MixerOutput.Handle, this.channel30MixerOutput);
        Objects.Add(channel30LocalRoomInput.Handle, this.channel30LocalRoomInput);
        Objects.Add(channel30RemoteRoomInput.Handle, this.channel30RemoteRoomInput);
        Objects.Add(channel30TestInsert.Handle, this.channel30TestInsert);
        Objects.Add(channel30Meter.Handle, this.channel30Meter);
        Objects.Add(channel31PageBusInput.Handle, this.channel31PageBusInput);
        Objects.Add(channel31MixerOutput.Handle, this.channel31MixerOutput);
        Objects.Add(channel31LocalRoomInput.Handle, this.channel31LocalRoomInput);
        Objects.Add(channel31RemoteRoomInput.Handle, this.channel31RemoteRoomInput);
        Objects.Add(channel31TestInsert.Handle, this.channel31TestInsert);
        Objects.Add(channel31Meter.Handle, this.channel31Meter);
        Objects.Add(channel32PageBusInput.Handle, this.channel32PageBusInput);
        Objects.Add(channel32MixerOutput.Handle, this.channel32MixerOutput);
        Objects.Add(channel32LocalRoomInput.Handle, this.channel32LocalRoomInput);
        Objects.Add(channel32RemoteRoomInput.Handle, this.channel32RemoteRoomInput);
        Objects.Add(channel32TestInsert.Handle, this.channel32TestInsert);
        // The last registration is channel 32's meter. Registration order matches field order,
        // channel by channel, six objects each.
        Objects.Add(channel32Meter.Handle, this.channel32Meter);
    }

    /// <summary>
    /// This is an iterator, so nothing runs until the sequence is enumerated, and each new
    /// enumeration walks the base sequence again before the eight added items.
    /// </summary>
    public override IEnumerable<DuckableObjectInput> PageBusInputs
    {
        get
        {
            // Base items come first and keep their own order, so positions already used by the
            // lower channels are unchanged by this subclass.
            foreach (var item in base.PageBusInputs)
            {
                yield return item;
            }

            // Channel 25's page-bus input follows directly after the last item the base yields,
            // and channels 26–32 follow in ascending order.
            yield return this.channel25PageBusInput;
            yield return this.channel26PageBusInput;
            yield return this.channel27PageBusInput;
            yield return this.channel28PageBusInput;
            yield return this.channel29PageBusInput;
            yield return this.channel30PageBusInput;
            yield return this.channel31PageBusInput;
            yield return this.channel32PageBusInput;
        }
    }

    /// <summary>
    /// Mixer outputs are appended the same way as page-bus inputs, so matching positions in the two
    /// sequences belong to the same channel for channels 25–32.
    /// </summary>
    public override IEnumerable<OutputGainControl> MixerOutputs
    {
        get
        {
            foreach (var item in base.MixerOutputs)
            {
                yield return item;
            }

            yield return this.channel25MixerOutput;
            yield return this.channel26MixerOutput;
            yield return this.channel27MixerOutput;
            yield return this.channel28MixerOutput;
            yield return this.channel29MixerOutput;
            yield return this.channel30MixerOutput;
            yield return this.channel31MixerOutput;
            yield return this.channel32MixerOutput;
        }
    }

    /// <summary>
    /// For channels 25–32 the BGM sequence is fed from the local room inputs, not from the remote
    /// room inputs.
    /// </summary>
    public override IEnumerable<DuckableObjectInput> BgmInputs
    {
        get
        {
            foreach (var item in base.BgmInputs)
            {
                yield return item;
            }

            // Appending in channel order keeps the local room inputs lined up position by position
            // with the page-bus inputs and mixer outputs of the same added channels.
            yield return this.channel25LocalRoomInput;
            yield return this.channel26LocalRoomInput;
            yield return this.channel27LocalRoomInput;
            yield return this.channel28LocalRoomInput;
            yield return this.channel29LocalRoomInput;
            yield return this.channel30LocalRoomInput;
            yield return this.channel31LocalRoomInput;
            yield return this.channel32LocalRoomInput;
        }
    }

    /// <summary>
    /// Test inserts extend the base sequence in the same base-first, then 25-to-32 pattern, so a
    /// test routine that walks this property also reaches the eight added channels.
    /// </summary>
    public override IEnumerable<TestInsert> TestInserts
    {
        get
        {
            foreach (var item in base.TestInserts)
            {
                yield return item;
            }

            yield return this.channel25TestInsert;
            yield return this.channel26TestInsert;
            yield return this.channel27TestInsert;
            yield return this.channel28TestInsert;
            yield return this.channel29TestInsert;
            yield return this.channel30TestInsert;
            yield return this.channel31TestInsert;
            yield return this.channel32TestInsert;
        }
    }

    /// <summary>
    /// Meters are extended like the other sequences. A caller that pairs meter readings with
    /// channels by position depends on this ordering matching the other overridden properties.
    /// </summary>
    public override IEnumerable<PeakAudiometer> Meters
    {
        get
        {
            foreach (var item in base.Meters)
            {
                yield return item;
            }

            // The first appended meter is channel 25's, at handle 0xED7F. The last, yielded below,
            // is channel 32's at 0xEE0B, which ends the sequence.
            yield return this.channel25Meter;
            yield return this.channel26Meter;
            yield return this.channel27Meter;
            yield return this.channel28Meter;
            yield return this.channel29Meter;
            yield return this.channel30Meter;
            yield return this.channel31Meter;
            yield return this.channel32Meter;
        }
    }
}
