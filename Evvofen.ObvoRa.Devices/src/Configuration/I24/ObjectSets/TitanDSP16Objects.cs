/*
 * Extends the eight-channel Titan object set to sixteen channels by creating six I24 objects for
 * each of channels 9 to 16, each built with a fixed numeric handle. The constructor registers all
 * forty-eight new objects in the inherited Objects collection, keyed by handle, so lookups by
 * handle reach them alongside the base set's objects. Five overridden properties then expose the
 * objects by role: page bus inputs, mixer outputs, BGM inputs, test inserts and meters. Each
 * property first yields everything the base class yields and then appends channels 9 to 16 in
 * ascending order. The handles are fixed at construction, and no member of this class replaces or
 * removes an object afterwards.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.ObjectSets;

/// <summary>
/// Adds only channels 9 to 16; channels 1 to 8 come from TitanDSP8Objects, whose members these
/// overrides extend rather than replace.
/// </summary>
public class TitanDSP16Objects : TitanDSP8Objects
{
    /// <summary>
    /// Channel 9 group: page bus input, mixer output, local and remote room inputs, test insert and
    /// meter, each built from its own literal handle. The same six-field layout repeats for every
    /// channel through 16, so a new channel needs all six fields, six Objects.Add calls and one
    /// line in each of the five enumerating properties.
    /// </summary>
    private readonly DuckableObjectInput channel9PageBusInput = new DuckableObjectInput(60462);

    private readonly OutputGainControl channel9MixerOutput = new OutputGainControl(60463);

    private readonly DuckableObjectInput channel9LocalRoomInput = new DuckableObjectInput(60464);

    /// <summary>
    /// The remote room inputs of each channel are registered in Objects, but none of the five
    /// overridden properties yields them, so within this class they are reached only through a
    /// handle lookup.
    /// </summary>
    private readonly DuckableObjectInput channel9RemoteRoomInput = new DuckableObjectInput(60465);

    private readonly TestInsert channel9TestInsert = new TestInsert(60470);

    private readonly PeakAudiometer channel9Meter = new PeakAudiometer(60479);

    private readonly DuckableObjectInput channel10PageBusInput = new DuckableObjectInput(60482);

    private readonly OutputGainControl channel10MixerOutput = new OutputGainControl(60483);

    private readonly DuckableObjectInput channel10LocalRoomInput = new DuckableObjectInput(60484);

    private readonly DuckableObjectInput channel10RemoteRoomInput = new DuckableObjectInput(60485);

    private readonly TestInsert channel10TestInsert = new TestInsert(60490);

    private readonly PeakAudiometer channel10Meter = new PeakAudiometer(60499);

    private readonly DuckableObjectInput channel11PageBusInput = new DuckableObjectInput(60502);

    private readonly OutputGainControl channel11MixerOutput = new OutputGainControl(60503);

    private readonly DuckableObjectInput channel11LocalRoomInput = new DuckableObjectInput(60504);

    private readonly DuckableObjectInput channel11RemoteRoomInput = new DuckableObjectInput(60505);

    private readonly TestInsert channel11TestInsert = new TestInsert(60510);

    private readonly PeakAudiometer channel11Meter = new PeakAudiometer(60519);

    private readonly DuckableObjectInput channel12PageBusInput = new DuckableObjectInput(60522);

    private readonly OutputGainControl channel12MixerOutput = new OutputGainControl(60523);

    private readonly DuckableObjectInput channel12LocalRoomInput = new DuckableObjectInput(60524);

    private readonly DuckableObjectInput channel12RemoteRoomInput = new DuckableObjectInput(60525);

    private readonly TestInsert channel12TestInsert = new TestInsert(60530);

    private readonly PeakAudiometer channel12Meter = new PeakAudiometer(60539);

    private readonly DuckableObjectInput channel13PageBusInput = new DuckableObjectInput(60542);

    private readonly OutputGainControl channel13MixerOutput = new OutputGainControl(60543);

    private readonly DuckableObjectInput channel13LocalRoomInput = new DuckableObjectInput(60544);

    private readonly DuckableObjectInput channel13RemoteRoomInput = new DuckableObjectInput(60545);

    private readonly TestInsert channel13TestInsert = new TestInsert(60550);

    private readonly PeakAudiometer channel13Meter = new PeakAudiometer(60559);

    private readonly DuckableObjectInput channel14PageBusInput = new DuckableObjectInput(60562);

    private readonly OutputGainControl channel14MixerOutput = new OutputGainControl(60563);

    private readonly DuckableObjectInput channel14LocalRoomInput = new DuckableObjectInput(60564);

    private readonly DuckableObjectInput channel14RemoteRoomInput = new DuckableObjectInput(60565);

    private readonly TestInsert channel14TestInsert = new TestInsert(60570);

    private readonly PeakAudiometer channel14Meter = new PeakAudiometer(60579);

    private readonly DuckableObjectInput channel15PageBusInput = new DuckableObjectInput(60582);

    private readonly OutputGainControl channel15MixerOutput = new OutputGainControl(60583);

    private readonly DuckableObjectInput channel15LocalRoomInput = new DuckableObjectInput(60584);

    private readonly DuckableObjectInput channel15RemoteRoomInput = new DuckableObjectInput(60585);

    /// <summary>
    /// Handles here are taken as literal values and are not computed from the channel number, so
    /// check each literal when adding or editing a field.
    /// </summary>
    private readonly TestInsert channel15TestInsert = new TestInsert(60580);

    private readonly PeakAudiometer channel15Meter = new PeakAudiometer(60589);

    private readonly DuckableObjectInput channel16PageBusInput = new DuckableObjectInput(60602);

    private readonly OutputGainControl channel16MixerOutput = new OutputGainControl(60603);

    private readonly DuckableObjectInput channel16LocalRoomInput = new DuckableObjectInput(60604);

    private readonly DuckableObjectInput channel16RemoteRoomInput = new DuckableObjectInput(60605);

    private readonly TestInsert channel16TestInsert = new TestInsert(60610);

    private readonly PeakAudiometer channel16Meter = new PeakAudiometer(60619);

    /// <summary>
    /// C# runs field initializers before any constructor body, so every channel field already holds
    /// its object when the Add calls below read its Handle.
    /// </summary>
    public TitanDSP16Objects()
    {
        // Each object is stored under its own Handle property, so the key always matches the
        // value's handle. Registration runs channel by channel in the same order as the field
        // declarations.
        base.Objects.Add(channel9PageBusInput.Handle, channel9PageBusInput);
        base.Objects.Add(channel9MixerOutput.Handle, channel9MixerOutput);
        base.Objects.Add(channel9LocalRoomInput.Handle, channel9LocalRoomInput);
        base.Objects.Add(channel9RemoteRoomInput.Handle, channel9RemoteRoomInput);
        base.Objects.Add(channel9TestInsert.Handle, channel9TestInsert);
        base.Objects.Add(channel9Meter.Handle, channel9Meter);
        base.Objects.Add(channel10PageBusInput.Handle, channel10PageBusInput);
        base.Objects.Add(channel10MixerOutput.Handle, channel10MixerOutput);
        base.Objects.Add(channel10LocalRoomInput.Handle, channel10LocalRoomInput);
        base.Objects.Add(channel10RemoteRoomInput.Handle, channel10RemoteRoomInput);
        base.Objects.Add(channel10TestInsert.Handle, channel10TestInsert);
        base.Objects.Add(channel10Meter.Handle, channel10Meter);
        base.Objects.Add(channel11PageBusInput.Handle, channel11PageBusInput);
        base.Objects.Add(channel11MixerOutput.Handle, channel11MixerOutput);
        base.Objects.Add(channel11LocalRoomInput.Handle, channel11LocalRoomInput);
        base.Objects.Add(channel11RemoteRoomInput.Handle, channel11RemoteRoomInput);
        base.Objects.Add(channel11TestInsert.Handle, channel11TestInsert);
        base.Objects.Add(channel11Meter.Handle, channel11Meter);
        base.Objects.Add(channel12PageBusInput.Handle, channel12PageBusInput);
        base.Objects.Add(channel12MixerOutput.Handle, channel12MixerOutput);
        base.Objects.Add(channel12LocalRoomInput.Handle, channel12LocalRoomInput);
        base.Objects.Add(channel12RemoteRoomInput.Handle, channel12RemoteRoomInput);
        base.Objects.Add(channel12TestInsert.Handle, channel12TestInsert);
        base.Objects.Add(channel12Meter.Handle, channel12Meter);
        base.Objects.Add(channel13PageBusInput.Handle, channel13PageBusInput);
        base.Objects.Add(channel13MixerOutput.Handle, channel13MixerOutput);
        base.Objects.Add(channel13LocalRoomInput.Handle, channel13LocalRoomInput);
        base.Objects.Add(channel13RemoteRoomInput.Handle, channel13RemoteRoomInput);
        base.Objects.Add(channel13TestInsert.Handle, channel13TestInsert);
        base.Objects.Add(channel13Meter.Handle, channel13Meter);
        base.Objects.Add(channel14PageBusInput.Handle, channel14PageBusInput);
        base.Objects.Add(channel14MixerOutput.Handle, channel14MixerOutput);
        base.Objects.Add(channel14LocalRoomInput.Handle, channel14LocalRoomInput);
        base.Objects.Add(channel14RemoteRoomInput.Handle, channel14RemoteRoomInput);
        base.Objects.Add(channel14TestInsert.Handle, channel14TestInsert);
        base.Objects.Add(channel14Meter.Handle, channel14Meter);
        base.Objects.Add(channel15PageBusInput.Handle, channel15PageBusInput);
        base.Objects.Add(channel15MixerOutput.Handle, channel15MixerOutput);
        base.Objects.Add(channel15LocalRoomInput.Handle, channel15LocalRoomInput);
        base.Objects.Add(channel15RemoteRoomInput.Handle, channel15RemoteRoomInput);
        base.Objects.Add(channel15TestInsert.Handle, channel15TestInsert);
        base.Objects.Add(channel15Meter.Handle, channel15Meter);
        base.Objects.Add(channel16PageBusInput.Handle, channel16PageBusInput);
        base.Objects.Add(channel16MixerOutput.Handle, channel16MixerOutput);
        base.Objects.Add(channel16LocalRoomInput.Handle, channel16LocalRoomInput);
        base.Objects.Add(channel16RemoteRoomInput.Handle, channel16RemoteRoomInput);
        base.Objects.Add(channel16TestInsert.Handle, channel16TestInsert);
        base.Objects.Add(channel16Meter.Handle, channel16Meter);
    }

    /// <summary>
    /// An iterator, so nothing is built up front: each enumeration walks the base sequence again
    /// and then yields the eight fields below. With the eight base channels this gives sixteen
    /// items, and position 8 (zero-based) is channel 9.
    /// </summary>
    public override IEnumerable<DuckableObjectInput> PageBusInputs
    {
        get
        {
            // Yielding the base items first keeps channels 1 to 8 in front, so callers that pair
            // these sequences by position line up across properties.
            foreach (DuckableObjectInput pageBusInput in base.PageBusInputs)
            {
                yield return pageBusInput;
            }
            // Fixed order from channel 9 to channel 16; reordering these lines changes which
            // channel each position maps to for every caller.
            yield return channel9PageBusInput;
            yield return channel10PageBusInput;
            yield return channel11PageBusInput;
            yield return channel12PageBusInput;
            yield return channel13PageBusInput;
            yield return channel14PageBusInput;
            yield return channel15PageBusInput;
            yield return channel16PageBusInput;
        }
    }

    /// <summary>
    /// Same iterator pattern as PageBusInputs: the base mixer outputs come first, then the channel
    /// 9 to 16 mixer outputs, rebuilt on each enumeration.
    /// </summary>
    public override IEnumerable<OutputGainControl> MixerOutputs
    {
        get
        {
            foreach (OutputGainControl mixerOutput in base.MixerOutputs)
            {
                yield return mixerOutput;
            }
            yield return channel9MixerOutput;
            yield return channel10MixerOutput;
            yield return channel11MixerOutput;
            yield return channel12MixerOutput;
            yield return channel13MixerOutput;
            yield return channel14MixerOutput;
            yield return channel15MixerOutput;
            yield return channel16MixerOutput;
        }
    }

    /// <summary>
    /// The BGM sequence appends each channel's local room input; no other field of this class is
    /// yielded here.
    /// </summary>
    public override IEnumerable<DuckableObjectInput> BgmInputs
    {
        get
        {
            foreach (DuckableObjectInput bgmInput in base.BgmInputs)
            {
                yield return bgmInput;
            }
            // Channel 9 to 16 local room inputs, in ascending order after the base items.
            yield return channel9LocalRoomInput;
            yield return channel10LocalRoomInput;
            yield return channel11LocalRoomInput;
            yield return channel12LocalRoomInput;
            yield return channel13LocalRoomInput;
            yield return channel14LocalRoomInput;
            yield return channel15LocalRoomInput;
            yield return channel16LocalRoomInput;
        }
    }

    /// <summary>
    /// Base test inserts first, then channels 9 to 16, so the index of a test insert matches the
    /// index of the same channel in the other sequences.
    /// </summary>
    public override IEnumerable<TestInsert> TestInserts
    {
        get
        {
            foreach (TestInsert testInsert in base.TestInserts)
            {
                yield return testInsert;
            }
            yield return channel9TestInsert;
            yield return channel10TestInsert;
            yield return channel11TestInsert;
            yield return channel12TestInsert;
            yield return channel13TestInsert;
            yield return channel14TestInsert;
            yield return channel15TestInsert;
            yield return channel16TestInsert;
        }
    }

    /// <summary>
    /// Base meters first, then the eight peak meters added here; each enumeration yields sixteen
    /// when the base yields eight.
    /// </summary>
    public override IEnumerable<PeakAudiometer> Meters
    {
        get
        {
            foreach (PeakAudiometer meter in base.Meters)
            {
                yield return meter;
            }
            // Channel 9 to 16 meters, in ascending channel order to stay aligned with the other
            // overridden sequences.
            yield return channel9Meter;
            yield return channel10Meter;
            yield return channel11Meter;
            yield return channel12Meter;
            yield return channel13Meter;
            yield return channel14Meter;
            yield return channel15Meter;
            yield return channel16Meter;
        }
    }
}
