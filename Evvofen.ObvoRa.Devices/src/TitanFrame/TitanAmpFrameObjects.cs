/*
 * Builds the fixed object map for one amplifier frame. Field initializers create 379 device
 * objects, each from a hexadecimal value. The constructor adds every one of them to the inherited
 * Objects collection, keyed by its Handle, and the iterator properties hand the same fields out
 * again as typed sequences. The layout is sixteen receivers, two transmitters and one frame-wide
 * ambient noise manager, then eight cards; after each card come two channels, A and B, of
 * twenty-two audio objects each. Instance initializers run before the constructor body, so every
 * field already exists when it is registered. Every per-channel sequence lists channels in the
 * order 1A, 1B, 2A … 8B, so one index names one channel in all of them.
 */
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    /// <summary>
    /// Derives from TitanZoneOwnerObjects. It fills the inherited Objects collection and overrides
    /// seven of its sequence properties: Receivers, Transmitters, PageBusInputs, MixerOutputs,
    /// BgmInputs, TestInserts and Meters. AmplifierCards, PgmInputs, the EQ, delay, ambient noise
    /// and level sequences, the nine EqBands properties and AmbientNoiseManager are new members, so
    /// code holding only a base-class reference cannot reach them. Every field is readonly and set
    /// once by its initializer. The constructor takes no arguments, so every instance is built from
    /// exactly the same set of values.
    /// </summary>
    public class TitanAmpFrameObjects : TitanZoneOwnerObjects
    {
        #region Private Fields


        /// <summary>
        /// Sixteen receivers take the consecutive values 0x0000EA93 to 0x0000EAA2, so receiverN is
        /// built with 0x0000EA92 + N. For example, receiver10 gets 0x0000EA92 + 0xA = 0x0000EA9C,
        /// as written. The Receivers sequence yields them in the same 1-to-16 order, so receiverN
        /// sits at position N − 1 there.
        /// </summary>
        private readonly Receiver receiver1 = new Receiver(0x0000EA93);
        private readonly Receiver receiver2 = new Receiver(0x0000EA94);
        private readonly Receiver receiver3 = new Receiver(0x0000EA95);
        private readonly Receiver receiver4 = new Receiver(0x0000EA96);
        private readonly Receiver receiver5 = new Receiver(0x0000EA97);
        private readonly Receiver receiver6 = new Receiver(0x0000EA98);
        private readonly Receiver receiver7 = new Receiver(0x0000EA99);
        private readonly Receiver receiver8 = new Receiver(0x0000EA9A);
        private readonly Receiver receiver9 = new Receiver(0x0000EA9B);
        private readonly Receiver receiver10 = new Receiver(0x0000EA9C);
        private readonly Receiver receiver11 = new Receiver(0x0000EA9D);
        private readonly Receiver receiver12 = new Receiver(0x0000EA9E);
        private readonly Receiver receiver13 = new Receiver(0x0000EA9F);
        private readonly Receiver receiver14 = new Receiver(0x0000EAA0);
        private readonly Receiver receiver15 = new Receiver(0x0000EAA1);
        private readonly Receiver receiver16 = new Receiver(0x0000EAA2);
        /// <summary>
        /// The two transmitters continue the receiver run directly after receiver16's 0x0000EAA2,
        /// at 0x0000EAA3 and 0x0000EAA4. No field takes a value between 0x0000EAA4 and card1's
        /// 0x0000EB28, so the card blocks do not follow on from this run; a new receiver or
        /// transmitter can extend it without touching any card value.
        /// </summary>
        private readonly Transmitter transmitter1 = new Transmitter(0x0000EAA3);
        private readonly Transmitter transmitter2 = new Transmitter(0x0000EAA4);
        /// <summary>
        /// card1 opens the first of eight identical blocks. Each block starts at an IpauCard value
        /// C and spans 0x64 (100) values. Channel A's objects sit at fixed offsets from C, channel
        /// B's at the same offsets from C + 0x32 (50), and the next card starts at C + 0x64. For
        /// card1, C = 0x0000EB28, so channel 1A's page bus input is C + 3 = 0x0000EB2B and channel
        /// 1B's is C + 0x32 + 3 = 0x0000EB5D, both as written below.
        /// </summary>
        private readonly IpauCard card1 = new IpauCard(0x0000EB28);
        /// <summary>
        /// The first four objects of a channel with base B are the page bus input at B + 3, the
        /// mixer output at B + 4, the Pgm input at B + 5 and the Bgm input at B + 6. Three of the
        /// four are DuckableObjectInput, and only the sequence each is returned from tells them
        /// apart. No field takes B + 1, B + 2 or B + 7 to B + 9.
        /// </summary>
        private readonly DuckableObjectInput channel1APageBusInput = new DuckableObjectInput(0x0000EB2B);
        private readonly OutputGainControl channel1AMixerOutput = new OutputGainControl(0x0000EB2C);
        private readonly DuckableObjectInput channel1APgmInput = new DuckableObjectInput(0x0000EB2D);
        private readonly DuckableObjectInput channel1ABgmInput = new DuckableObjectInput(0x0000EB2E);
        /// <summary>
        /// The equalizer group sits at base + 0xA for the EQFilterSet (0x0000EB32 here), with its
        /// input and output at base + 0xB and base + 0xC. Nine ParametricEQBand objects follow at
        /// base + 0xD to base + 0x15. Band k is therefore base + 0xC + k: for channel 1A, band 9 is
        /// 0x0000EB28 + 0x15 = 0x0000EB3D.
        /// </summary>
        private readonly EQFilterSet channel1AEqFilter = new EQFilterSet(0x0000EB32);
        private readonly AudioObjectInput channel1AEqInput = new AudioObjectInput(0x0000EB33);
        private readonly OutputGainControl channel1AEqOutput = new OutputGainControl(0x0000EB34);
        /// <summary>
        /// Bands are not grouped per channel in any property. Each band number is collected across
        /// all sixteen channels by its own EqBandsN property, so this field, band 1 of channel 1A,
        /// is the first element of EqBands1 and appears in no other sequence.
        /// </summary>
        private readonly ParametricEQBand channel1AEqBand1 = new ParametricEQBand(0x0000EB35);
        private readonly ParametricEQBand channel1AEqBand2 = new ParametricEQBand(0x0000EB36);
        private readonly ParametricEQBand channel1AEqBand3 = new ParametricEQBand(0x0000EB37);
        private readonly ParametricEQBand channel1AEqBand4 = new ParametricEQBand(0x0000EB38);
        private readonly ParametricEQBand channel1AEqBand5 = new ParametricEQBand(0x0000EB39);
        private readonly ParametricEQBand channel1AEqBand6 = new ParametricEQBand(0x0000EB3A);
        private readonly ParametricEQBand channel1AEqBand7 = new ParametricEQBand(0x0000EB3B);
        /// <summary>
        /// Bands 7 to 9 of channel 1A run up to 0x0000EB3D. No field takes a value from there until
        /// the delay input at 0x0000EB48, so the band range can grow by several values without
        /// colliding with the delay group.
        /// </summary>
        private readonly ParametricEQBand channel1AEqBand8 = new ParametricEQBand(0x0000EB3C);
        private readonly ParametricEQBand channel1AEqBand9 = new ParametricEQBand(0x0000EB3D);
        /// <summary>
        /// The delay pair sits at base + 0x20 and base + 0x21, here 0x0000EB48 and 0x0000EB49. The
        /// output side is a SignalDelay, not an OutputGainControl, so DelayOutputs yields a
        /// different element type from EqOutputs and MixerOutputs even though all three are outputs
        /// in name.
        /// </summary>
        private readonly AudioObjectInput channel1ADelayInput = new AudioObjectInput(0x0000EB48);
        private readonly SignalDelay channel1ADelayOutput = new SignalDelay(0x0000EB49);
        /// <summary>
        /// The per-channel ambient noise channel and RMS level sensor follow at base + 0x22 and
        /// base + 0x23 (0x0000EB4A, 0x0000EB4B). They are returned by AmbientNoiseChannels and
        /// LevelSensors. They are separate from the single frame-wide AmbientNoiseManager property,
        /// which is not part of any block.
        /// </summary>
        private readonly AmbientNoiseChannel channel1AAmbientNoise = new AmbientNoiseChannel(0x0000EB4A);
        private readonly RmsLevelSensor channel1ALevelSensor = new RmsLevelSensor(0x0000EB4B);
        /// <summary>
        /// The test insert at base + 0x28 (0x0000EB50) and the peak meter at base + 0x31
        /// (0x0000EB59) close the channel. The meter is the highest value in a channel's
        /// half-block, one below the next channel's base: 0x0000EB59 + 1 = 0x0000EB5A = C + 0x32.
        /// </summary>
        private readonly TestInsert channel1ATestInsert = new TestInsert(0x0000EB50);
        private readonly PeakAudiometer channel1AMeter = new PeakAudiometer(0x0000EB59);
        /// <summary>
        /// Channel 1B repeats channel 1A's twenty-two objects with base C + 0x32 = 0x0000EB28 +
        /// 0x32 = 0x0000EB5A. Its page bus input is 0x0000EB5A + 3 = 0x0000EB5D and its meter
        /// 0x0000EB5A + 0x31 = 0x0000EB8B, the last value before card2. A new object type added to
        /// one channel must take the same offset in both halves of every block.
        /// </summary>
        private readonly DuckableObjectInput channel1BPageBusInput = new DuckableObjectInput(0x0000EB5D);
        private readonly OutputGainControl channel1BMixerOutput = new OutputGainControl(0x0000EB5E);
        private readonly DuckableObjectInput channel1BPgmInput = new DuckableObjectInput(0x0000EB5F);
        private readonly DuckableObjectInput channel1BBgmInput = new DuckableObjectInput(0x0000EB60);
        /// <summary>
        /// Channel 1B's EQ filter set is at 0x0000EB5A + 0xA = 0x0000EB64, its input and output at
        /// 0x0000EB65 and 0x0000EB66, and bands 1 to 9 at 0x0000EB67 to 0x0000EB6F.
        /// </summary>
        private readonly EQFilterSet channel1BEqFilter = new EQFilterSet(0x0000EB64);
        private readonly AudioObjectInput channel1BEqInput = new AudioObjectInput(0x0000EB65);
        private readonly OutputGainControl channel1BEqOutput = new OutputGainControl(0x0000EB66);
        private readonly ParametricEQBand channel1BEqBand1 = new ParametricEQBand(0x0000EB67);
        private readonly ParametricEQBand channel1BEqBand2 = new ParametricEQBand(0x0000EB68);
        private readonly ParametricEQBand channel1BEqBand3 = new ParametricEQBand(0x0000EB69);
        private readonly ParametricEQBand channel1BEqBand4 = new ParametricEQBand(0x0000EB6A);
        private readonly ParametricEQBand channel1BEqBand5 = new ParametricEQBand(0x0000EB6B);
        private readonly ParametricEQBand channel1BEqBand6 = new ParametricEQBand(0x0000EB6C);
        private readonly ParametricEQBand channel1BEqBand7 = new ParametricEQBand(0x0000EB6D);
        private readonly ParametricEQBand channel1BEqBand8 = new ParametricEQBand(0x0000EB6E);
        private readonly ParametricEQBand channel1BEqBand9 = new ParametricEQBand(0x0000EB6F);
        /// <summary>
        /// Channel 1B's delay input is at 0x0000EB5A + 0x20 = 0x0000EB7A. No field takes the values
        /// from 0x0000EB70 to 0x0000EB79, matching the unused span between band 9 and the delay
        /// input in channel 1A.
        /// </summary>
        private readonly AudioObjectInput channel1BDelayInput = new AudioObjectInput(0x0000EB7A);
        private readonly SignalDelay channel1BDelayOutput = new SignalDelay(0x0000EB7B);
        private readonly AmbientNoiseChannel channel1BAmbientNoise = new AmbientNoiseChannel(0x0000EB7C);
        private readonly RmsLevelSensor channel1BLevelSensor = new RmsLevelSensor(0x0000EB7D);
        /// <summary>
        /// Channel 1B's test insert is at 0x0000EB5A + 0x28 = 0x0000EB82, leaving 0x0000EB7E to
        /// 0x0000EB81 unused, just as channel 1A leaves 0x0000EB4C to 0x0000EB4F unused.
        /// </summary>
        private readonly TestInsert channel1BTestInsert = new TestInsert(0x0000EB82);
        private readonly PeakAudiometer channel1BMeter = new PeakAudiometer(0x0000EB8B);
        /// <summary>
        /// card2 sits exactly 0x64 above card1: 0x0000EB28 + 0x64 = 0x0000EB8C, one above channel
        /// 1B's meter, so blocks are packed back to back with no spare values between them. Adding
        /// a ninth card would mean taking 0x0000EDE4 + 0x64 for it and adding its objects to the
        /// constructor and to every sequence property.
        /// </summary>
        private readonly IpauCard card2 = new IpauCard(0x0000EB8C);
        /// <summary>
        /// Channel 2A's page bus input is 0x0000EB8C + 3 = 0x0000EB8F. Channel 2B's base is
        /// 0x0000EB8C + 0x32 = 0x0000EBBE.
        /// </summary>
        private readonly DuckableObjectInput channel2APageBusInput = new DuckableObjectInput(0x0000EB8F);
        private readonly OutputGainControl channel2AMixerOutput = new OutputGainControl(0x0000EB90);
        private readonly DuckableObjectInput channel2APgmInput = new DuckableObjectInput(0x0000EB91);
        private readonly DuckableObjectInput channel2ABgmInput = new DuckableObjectInput(0x0000EB92);
        private readonly EQFilterSet channel2AEqFilter = new EQFilterSet(0x0000EB96);
        private readonly AudioObjectInput channel2AEqInput = new AudioObjectInput(0x0000EB97);
        private readonly OutputGainControl channel2AEqOutput = new OutputGainControl(0x0000EB98);
        private readonly ParametricEQBand channel2AEqBand1 = new ParametricEQBand(0x0000EB99);
        private readonly ParametricEQBand channel2AEqBand2 = new ParametricEQBand(0x0000EB9A);
        private readonly ParametricEQBand channel2AEqBand3 = new ParametricEQBand(0x0000EB9B);
        private readonly ParametricEQBand channel2AEqBand4 = new ParametricEQBand(0x0000EB9C);
        private readonly ParametricEQBand channel2AEqBand5 = new ParametricEQBand(0x0000EB9D);
        private readonly ParametricEQBand channel2AEqBand6 = new ParametricEQBand(0x0000EB9E);
        private readonly ParametricEQBand channel2AEqBand7 = new ParametricEQBand(0x0000EB9F);
        private readonly ParametricEQBand channel2AEqBand8 = new ParametricEQBand(0x0000EBA0);
        private readonly ParametricEQBand channel2AEqBand9 = new ParametricEQBand(0x0000EBA1);
        private readonly AudioObjectInput channel2ADelayInput = new AudioObjectInput(0x0000EBAC);
        private readonly SignalDelay channel2ADelayOutput = new SignalDelay(0x0000EBAD);
        private readonly AmbientNoiseChannel channel2AAmbientNoise = new AmbientNoiseChannel(0x0000EBAE);
        private readonly RmsLevelSensor channel2ALevelSensor = new RmsLevelSensor(0x0000EBAF);
        private readonly TestInsert channel2ATestInsert = new TestInsert(0x0000EBB4);
        private readonly PeakAudiometer channel2AMeter = new PeakAudiometer(0x0000EBBD);
        /// <summary>
        /// Channel 2B has base 0x0000EBBE: page bus input 0x0000EBC1, EQ filter set 0x0000EBC8,
        /// delay input 0x0000EBDE, meter 0x0000EBEF.
        /// </summary>
        private readonly DuckableObjectInput channel2BPageBusInput = new DuckableObjectInput(0x0000EBC1);
        private readonly OutputGainControl channel2BMixerOutput = new OutputGainControl(0x0000EBC2);
        private readonly DuckableObjectInput channel2BPgmInput = new DuckableObjectInput(0x0000EBC3);
        private readonly DuckableObjectInput channel2BBgmInput = new DuckableObjectInput(0x0000EBC4);
        private readonly EQFilterSet channel2BEqFilter = new EQFilterSet(0x0000EBC8);
        private readonly AudioObjectInput channel2BEqInput = new AudioObjectInput(0x0000EBC9);
        private readonly OutputGainControl channel2BEqOutput = new OutputGainControl(0x0000EBCA);
        private readonly ParametricEQBand channel2BEqBand1 = new ParametricEQBand(0x0000EBCB);
        private readonly ParametricEQBand channel2BEqBand2 = new ParametricEQBand(0x0000EBCC);
        private readonly ParametricEQBand channel2BEqBand3 = new ParametricEQBand(0x0000EBCD);
        private readonly ParametricEQBand channel2BEqBand4 = new ParametricEQBand(0x0000EBCE);
        private readonly ParametricEQBand channel2BEqBand5 = new ParametricEQBand(0x0000EBCF);
        private readonly ParametricEQBand channel2BEqBand6 = new ParametricEQBand(0x0000EBD0);
        private readonly ParametricEQBand channel2BEqBand7 = new ParametricEQBand(0x0000EBD1);
        private readonly ParametricEQBand channel2BEqBand8 = new ParametricEQBand(0x0000EBD2);
        private readonly ParametricEQBand channel2BEqBand9 = new ParametricEQBand(0x0000EBD3);
        private readonly AudioObjectInput channel2BDelayInput = new AudioObjectInput(0x0000EBDE);
        private readonly SignalDelay channel2BDelayOutput = new SignalDelay(0x0000EBDF);
        private readonly AmbientNoiseChannel channel2BAmbientNoise = new AmbientNoiseChannel(0x0000EBE0);
        private readonly RmsLevelSensor channel2BLevelSensor = new RmsLevelSensor(0x0000EBE1);
        private readonly TestInsert channel2BTestInsert = new TestInsert(0x0000EBE6);
        private readonly PeakAudiometer channel2BMeter = new PeakAudiometer(0x0000EBEF);
        /// <summary>
        /// card3 = 0x0000EB8C + 0x64 = 0x0000EBF0. Channel 3A takes its offsets from 0x0000EBF0 and
        /// channel 3B from 0x0000EC22. Channel 3A's bands cross from 0x0000EBFF (band 3) to
        /// 0x0000EC00 (band 4), and the values simply keep rising across that boundary.
        /// </summary>
        private readonly IpauCard card3 = new IpauCard(0x0000EBF0);
        private readonly DuckableObjectInput channel3APageBusInput = new DuckableObjectInput(0x0000EBF3);
        private readonly OutputGainControl channel3AMixerOutput = new OutputGainControl(0x0000EBF4);
        private readonly DuckableObjectInput channel3APgmInput = new DuckableObjectInput(0x0000EBF5);
        private readonly DuckableObjectInput channel3ABgmInput = new DuckableObjectInput(0x0000EBF6);
        private readonly EQFilterSet channel3AEqFilter = new EQFilterSet(0x0000EBFA);
        private readonly AudioObjectInput channel3AEqInput = new AudioObjectInput(0x0000EBFB);
        private readonly OutputGainControl channel3AEqOutput = new OutputGainControl(0x0000EBFC);
        private readonly ParametricEQBand channel3AEqBand1 = new ParametricEQBand(0x0000EBFD);
        private readonly ParametricEQBand channel3AEqBand2 = new ParametricEQBand(0x0000EBFE);
        private readonly ParametricEQBand channel3AEqBand3 = new ParametricEQBand(0x0000EBFF);
        private readonly ParametricEQBand channel3AEqBand4 = new ParametricEQBand(0x0000EC00);
        private readonly ParametricEQBand channel3AEqBand5 = new ParametricEQBand(0x0000EC01);
        private readonly ParametricEQBand channel3AEqBand6 = new ParametricEQBand(0x0000EC02);
        private readonly ParametricEQBand channel3AEqBand7 = new ParametricEQBand(0x0000EC03);
        private readonly ParametricEQBand channel3AEqBand8 = new ParametricEQBand(0x0000EC04);
        private readonly ParametricEQBand channel3AEqBand9 = new ParametricEQBand(0x0000EC05);
        private readonly AudioObjectInput channel3ADelayInput = new AudioObjectInput(0x0000EC10);
        private readonly SignalDelay channel3ADelayOutput = new SignalDelay(0x0000EC11);
        private readonly AmbientNoiseChannel channel3AAmbientNoise = new AmbientNoiseChannel(0x0000EC12);
        private readonly RmsLevelSensor channel3ALevelSensor = new RmsLevelSensor(0x0000EC13);
        private readonly TestInsert channel3ATestInsert = new TestInsert(0x0000EC18);
        private readonly PeakAudiometer channel3AMeter = new PeakAudiometer(0x0000EC21);
        /// <summary>
        /// Channel 3B has base 0x0000EC22: page bus input 0x0000EC25, bands 1 to 9 at 0x0000EC2F to
        /// 0x0000EC37, meter 0x0000EC53, one below card4.
        /// </summary>
        private readonly DuckableObjectInput channel3BPageBusInput = new DuckableObjectInput(0x0000EC25);
        private readonly OutputGainControl channel3BMixerOutput = new OutputGainControl(0x0000EC26);
        private readonly DuckableObjectInput channel3BPgmInput = new DuckableObjectInput(0x0000EC27);
        private readonly DuckableObjectInput channel3BBgmInput = new DuckableObjectInput(0x0000EC28);
        private readonly EQFilterSet channel3BEqFilter = new EQFilterSet(0x0000EC2C);
        private readonly AudioObjectInput channel3BEqInput = new AudioObjectInput(0x0000EC2D);
        private readonly OutputGainControl channel3BEqOutput = new OutputGainControl(0x0000EC2E);
        private readonly ParametricEQBand channel3BEqBand1 = new ParametricEQBand(0x0000EC2F);
        private readonly ParametricEQBand channel3BEqBand2 = new ParametricEQBand(0x0000EC30);
        private readonly ParametricEQBand channel3BEqBand3 = new ParametricEQBand(0x0000EC31);
        private readonly ParametricEQBand channel3BEqBand4 = new ParametricEQBand(0x0000EC32);
        private readonly ParametricEQBand channel3BEqBand5 = new ParametricEQBand(0x0000EC33);
        private readonly ParametricEQBand channel3BEqBand6 = new ParametricEQBand(0x0000EC34);
        private readonly ParametricEQBand channel3BEqBand7 = new ParametricEQBand(0x0000EC35);
        private readonly ParametricEQBand channel3BEqBand8 = new ParametricEQBand(0x0000EC36);
        private readonly ParametricEQBand channel3BEqBand9 = new ParametricEQBand(0x0000EC37);
        private readonly AudioObjectInput channel3BDelayInput = new AudioObjectInput(0x0000EC42);
        private readonly SignalDelay channel3BDelayOutput = new SignalDelay(0x0000EC43);
        private readonly AmbientNoiseChannel channel3BAmbientNoise = new AmbientNoiseChannel(0x0000EC44);
        private readonly RmsLevelSensor channel3BLevelSensor = new RmsLevelSensor(0x0000EC45);
        private readonly TestInsert channel3BTestInsert = new TestInsert(0x0000EC4A);
        private readonly PeakAudiometer channel3BMeter = new PeakAudiometer(0x0000EC53);
        /// <summary>
        /// card4 = 0x0000EC54, with channel bases 0x0000EC54 (4A) and 0x0000EC86 (4B). Channel nA
        /// sits at index 2(n − 1) of the per-channel sequences and nB at 2(n − 1) + 1, so channels
        /// 4A and 4B occupy indexes 6 and 7.
        /// </summary>
        private readonly IpauCard card4 = new IpauCard(0x0000EC54);
        private readonly DuckableObjectInput channel4APageBusInput = new DuckableObjectInput(0x0000EC57);
        private readonly OutputGainControl channel4AMixerOutput = new OutputGainControl(0x0000EC58);
        private readonly DuckableObjectInput channel4APgmInput = new DuckableObjectInput(0x0000EC59);
        private readonly DuckableObjectInput channel4ABgmInput = new DuckableObjectInput(0x0000EC5A);
        private readonly EQFilterSet channel4AEqFilter = new EQFilterSet(0x0000EC5E);
        private readonly AudioObjectInput channel4AEqInput = new AudioObjectInput(0x0000EC5F);
        private readonly OutputGainControl channel4AEqOutput = new OutputGainControl(0x0000EC60);
        private readonly ParametricEQBand channel4AEqBand1 = new ParametricEQBand(0x0000EC61);
        private readonly ParametricEQBand channel4AEqBand2 = new ParametricEQBand(0x0000EC62);
        private readonly ParametricEQBand channel4AEqBand3 = new ParametricEQBand(0x0000EC63);
        private readonly ParametricEQBand channel4AEqBand4 = new ParametricEQBand(0x0000EC64);
        private readonly ParametricEQBand channel4AEqBand5 = new ParametricEQBand(0x0000EC65);
        private readonly ParametricEQBand channel4AEqBand6 = new ParametricEQBand(0x0000EC66);
        private readonly ParametricEQBand channel4AEqBand7 = new ParametricEQBand(0x0000EC67);
        private readonly ParametricEQBand channel4AEqBand8 = new ParametricEQBand(0x0000EC68);
        private readonly ParametricEQBand channel4AEqBand9 = new ParametricEQBand(0x0000EC69);
        private readonly AudioObjectInput channel4ADelayInput = new AudioObjectInput(0x0000EC74);
        private readonly SignalDelay channel4ADelayOutput = new SignalDelay(0x0000EC75);
        private readonly AmbientNoiseChannel channel4AAmbientNoise = new AmbientNoiseChannel(0x0000EC76);
        private readonly RmsLevelSensor channel4ALevelSensor = new RmsLevelSensor(0x0000EC77);
        private readonly TestInsert channel4ATestInsert = new TestInsert(0x0000EC7C);
        private readonly PeakAudiometer channel4AMeter = new PeakAudiometer(0x0000EC85);
        /// <summary>
        /// Channel 4B's test insert is at 0x0000EC86 + 0x28 = 0x0000ECAE and its meter at
        /// 0x0000EC86 + 0x31 = 0x0000ECB7.
        /// </summary>
        private readonly DuckableObjectInput channel4BPageBusInput = new DuckableObjectInput(0x0000EC89);
        private readonly OutputGainControl channel4BMixerOutput = new OutputGainControl(0x0000EC8A);
        private readonly DuckableObjectInput channel4BPgmInput = new DuckableObjectInput(0x0000EC8B);
        private readonly DuckableObjectInput channel4BBgmInput = new DuckableObjectInput(0x0000EC8C);
        private readonly EQFilterSet channel4BEqFilter = new EQFilterSet(0x0000EC90);
        private readonly AudioObjectInput channel4BEqInput = new AudioObjectInput(0x0000EC91);
        private readonly OutputGainControl channel4BEqOutput = new OutputGainControl(0x0000EC92);
        private readonly ParametricEQBand channel4BEqBand1 = new ParametricEQBand(0x0000EC93);
        private readonly ParametricEQBand channel4BEqBand2 = new ParametricEQBand(0x0000EC94);
        private readonly ParametricEQBand channel4BEqBand3 = new ParametricEQBand(0x0000EC95);
        private readonly ParametricEQBand channel4BEqBand4 = new ParametricEQBand(0x0000EC96);
        private readonly ParametricEQBand channel4BEqBand5 = new ParametricEQBand(0x0000EC97);
        private readonly ParametricEQBand channel4BEqBand6 = new ParametricEQBand(0x0000EC98);
        private readonly ParametricEQBand channel4BEqBand7 = new ParametricEQBand(0x0000EC99);
        private readonly ParametricEQBand channel4BEqBand8 = new ParametricEQBand(0x0000EC9A);
        private readonly ParametricEQBand channel4BEqBand9 = new ParametricEQBand(0x0000EC9B);
        private readonly AudioObjectInput channel4BDelayInput = new AudioObjectInput(0x0000ECA6);
        private readonly SignalDelay channel4BDelayOutput = new SignalDelay(0x0000ECA7);
        private readonly AmbientNoiseChannel channel4BAmbientNoise = new AmbientNoiseChannel(0x0000ECA8);
        private readonly RmsLevelSensor channel4BLevelSensor = new RmsLevelSensor(0x0000ECA9);
        private readonly TestInsert channel4BTestInsert = new TestInsert(0x0000ECAE);
        private readonly PeakAudiometer channel4BMeter = new PeakAudiometer(0x0000ECB7);
        /// <summary>
        /// card5 = 0x0000ECB8, with channel bases 0x0000ECB8 (5A) and 0x0000ECEA (5B). Channel 5A's
        /// delay pair is at 0x0000ECB8 + 0x20 = 0x0000ECD8 and 0x0000ECD9.
        /// </summary>
        private readonly IpauCard card5 = new IpauCard(0x0000ECB8);
        private readonly DuckableObjectInput channel5APageBusInput = new DuckableObjectInput(0x0000ECBB);
        private readonly OutputGainControl channel5AMixerOutput = new OutputGainControl(0x0000ECBC);
        private readonly DuckableObjectInput channel5APgmInput = new DuckableObjectInput(0x0000ECBD);
        private readonly DuckableObjectInput channel5ABgmInput = new DuckableObjectInput(0x0000ECBE);
        private readonly EQFilterSet channel5AEqFilter = new EQFilterSet(0x0000ECC2);
        private readonly AudioObjectInput channel5AEqInput = new AudioObjectInput(0x0000ECC3);
        private readonly OutputGainControl channel5AEqOutput = new OutputGainControl(0x0000ECC4);
        private readonly ParametricEQBand channel5AEqBand1 = new ParametricEQBand(0x0000ECC5);
        private readonly ParametricEQBand channel5AEqBand2 = new ParametricEQBand(0x0000ECC6);
        private readonly ParametricEQBand channel5AEqBand3 = new ParametricEQBand(0x0000ECC7);
        private readonly ParametricEQBand channel5AEqBand4 = new ParametricEQBand(0x0000ECC8);
        private readonly ParametricEQBand channel5AEqBand5 = new ParametricEQBand(0x0000ECC9);
        private readonly ParametricEQBand channel5AEqBand6 = new ParametricEQBand(0x0000ECCA);
        private readonly ParametricEQBand channel5AEqBand7 = new ParametricEQBand(0x0000ECCB);
        private readonly ParametricEQBand channel5AEqBand8 = new ParametricEQBand(0x0000ECCC);
        private readonly ParametricEQBand channel5AEqBand9 = new ParametricEQBand(0x0000ECCD);
        private readonly AudioObjectInput channel5ADelayInput = new AudioObjectInput(0x0000ECD8);
        private readonly SignalDelay channel5ADelayOutput = new SignalDelay(0x0000ECD9);
        private readonly AmbientNoiseChannel channel5AAmbientNoise = new AmbientNoiseChannel(0x0000ECDA);
        private readonly RmsLevelSensor channel5ALevelSensor = new RmsLevelSensor(0x0000ECDB);
        private readonly TestInsert channel5ATestInsert = new TestInsert(0x0000ECE0);
        private readonly PeakAudiometer channel5AMeter = new PeakAudiometer(0x0000ECE9);
        /// <summary>
        /// Channel 5B has base 0x0000ECEA. Its ambient noise channel is at base + 0x22 = 0x0000ED0C
        /// and its level sensor at base + 0x23 = 0x0000ED0D.
        /// </summary>
        private readonly DuckableObjectInput channel5BPageBusInput = new DuckableObjectInput(0x0000ECED);
        private readonly OutputGainControl channel5BMixerOutput = new OutputGainControl(0x0000ECEE);
        private readonly DuckableObjectInput channel5BPgmInput = new DuckableObjectInput(0x0000ECEF);
        private readonly DuckableObjectInput channel5BBgmInput = new DuckableObjectInput(0x0000ECF0);
        private readonly EQFilterSet channel5BEqFilter = new EQFilterSet(0x0000ECF4);
        private readonly AudioObjectInput channel5BEqInput = new AudioObjectInput(0x0000ECF5);
        private readonly OutputGainControl channel5BEqOutput = new OutputGainControl(0x0000ECF6);
        private readonly ParametricEQBand channel5BEqBand1 = new ParametricEQBand(0x0000ECF7);
        private readonly ParametricEQBand channel5BEqBand2 = new ParametricEQBand(0x0000ECF8);
        private readonly ParametricEQBand channel5BEqBand3 = new ParametricEQBand(0x0000ECF9);
        private readonly ParametricEQBand channel5BEqBand4 = new ParametricEQBand(0x0000ECFA);
        private readonly ParametricEQBand channel5BEqBand5 = new ParametricEQBand(0x0000ECFB);
        private readonly ParametricEQBand channel5BEqBand6 = new ParametricEQBand(0x0000ECFC);
        private readonly ParametricEQBand channel5BEqBand7 = new ParametricEQBand(0x0000ECFD);
        private readonly ParametricEQBand channel5BEqBand8 = new ParametricEQBand(0x0000ECFE);
        private readonly ParametricEQBand channel5BEqBand9 = new ParametricEQBand(0x0000ECFF);
        private readonly AudioObjectInput channel5BDelayInput = new AudioObjectInput(0x0000ED0A);
        private readonly SignalDelay channel5BDelayOutput = new SignalDelay(0x0000ED0B);
        private readonly AmbientNoiseChannel channel5BAmbientNoise = new AmbientNoiseChannel(0x0000ED0C);
        private readonly RmsLevelSensor channel5BLevelSensor = new RmsLevelSensor(0x0000ED0D);
        private readonly TestInsert channel5BTestInsert = new TestInsert(0x0000ED12);
        private readonly PeakAudiometer channel5BMeter = new PeakAudiometer(0x0000ED1B);
        /// <summary>
        /// card6 = 0x0000ED1C, with channel bases 0x0000ED1C and 0x0000ED4E. Channels 6A and 6B
        /// occupy indexes 10 and 11 of every per-channel sequence.
        /// </summary>
        private readonly IpauCard card6 = new IpauCard(0x0000ED1C);
        private readonly DuckableObjectInput channel6APageBusInput = new DuckableObjectInput(0x0000ED1F);
        private readonly OutputGainControl channel6AMixerOutput = new OutputGainControl(0x0000ED20);
        private readonly DuckableObjectInput channel6APgmInput = new DuckableObjectInput(0x0000ED21);
        private readonly DuckableObjectInput channel6ABgmInput = new DuckableObjectInput(0x0000ED22);
        private readonly EQFilterSet channel6AEqFilter = new EQFilterSet(0x0000ED26);
        private readonly AudioObjectInput channel6AEqInput = new AudioObjectInput(0x0000ED27);
        private readonly OutputGainControl channel6AEqOutput = new OutputGainControl(0x0000ED28);
        private readonly ParametricEQBand channel6AEqBand1 = new ParametricEQBand(0x0000ED29);
        private readonly ParametricEQBand channel6AEqBand2 = new ParametricEQBand(0x0000ED2A);
        private readonly ParametricEQBand channel6AEqBand3 = new ParametricEQBand(0x0000ED2B);
        private readonly ParametricEQBand channel6AEqBand4 = new ParametricEQBand(0x0000ED2C);
        private readonly ParametricEQBand channel6AEqBand5 = new ParametricEQBand(0x0000ED2D);
        private readonly ParametricEQBand channel6AEqBand6 = new ParametricEQBand(0x0000ED2E);
        private readonly ParametricEQBand channel6AEqBand7 = new ParametricEQBand(0x0000ED2F);
        private readonly ParametricEQBand channel6AEqBand8 = new ParametricEQBand(0x0000ED30);
        private readonly ParametricEQBand channel6AEqBand9 = new ParametricEQBand(0x0000ED31);
        private readonly AudioObjectInput channel6ADelayInput = new AudioObjectInput(0x0000ED3C);
        private readonly SignalDelay channel6ADelayOutput = new SignalDelay(0x0000ED3D);
        private readonly AmbientNoiseChannel channel6AAmbientNoise = new AmbientNoiseChannel(0x0000ED3E);
        private readonly RmsLevelSensor channel6ALevelSensor = new RmsLevelSensor(0x0000ED3F);
        private readonly TestInsert channel6ATestInsert = new TestInsert(0x0000ED44);
        private readonly PeakAudiometer channel6AMeter = new PeakAudiometer(0x0000ED4D);
        /// <summary>
        /// Channel 6B has base 0x0000ED4E. Its EQ input is at base + 0xB = 0x0000ED59 and its EQ
        /// output at base + 0xC = 0x0000ED5A.
        /// </summary>
        private readonly DuckableObjectInput channel6BPageBusInput = new DuckableObjectInput(0x0000ED51);
        private readonly OutputGainControl channel6BMixerOutput = new OutputGainControl(0x0000ED52);
        private readonly DuckableObjectInput channel6BPgmInput = new DuckableObjectInput(0x0000ED53);
        private readonly DuckableObjectInput channel6BBgmInput = new DuckableObjectInput(0x0000ED54);
        private readonly EQFilterSet channel6BEqFilter = new EQFilterSet(0x0000ED58);
        private readonly AudioObjectInput channel6BEqInput = new AudioObjectInput(0x0000ED59);
        private readonly OutputGainControl channel6BEqOutput = new OutputGainControl(0x0000ED5A);
        private readonly ParametricEQBand channel6BEqBand1 = new ParametricEQBand(0x0000ED5B);
        private readonly ParametricEQBand channel6BEqBand2 = new ParametricEQBand(0x0000ED5C);
        private readonly ParametricEQBand channel6BEqBand3 = new ParametricEQBand(0x0000ED5D);
        private readonly ParametricEQBand channel6BEqBand4 = new ParametricEQBand(0x0000ED5E);
        private readonly ParametricEQBand channel6BEqBand5 = new ParametricEQBand(0x0000ED5F);
        private readonly ParametricEQBand channel6BEqBand6 = new ParametricEQBand(0x0000ED60);
        private readonly ParametricEQBand channel6BEqBand7 = new ParametricEQBand(0x0000ED61);
        private readonly ParametricEQBand channel6BEqBand8 = new ParametricEQBand(0x0000ED62);
        private readonly ParametricEQBand channel6BEqBand9 = new ParametricEQBand(0x0000ED63);
        private readonly AudioObjectInput channel6BDelayInput = new AudioObjectInput(0x0000ED6E);
        private readonly SignalDelay channel6BDelayOutput = new SignalDelay(0x0000ED6F);
        private readonly AmbientNoiseChannel channel6BAmbientNoise = new AmbientNoiseChannel(0x0000ED70);
        private readonly RmsLevelSensor channel6BLevelSensor = new RmsLevelSensor(0x0000ED71);
        private readonly TestInsert channel6BTestInsert = new TestInsert(0x0000ED76);
        private readonly PeakAudiometer channel6BMeter = new PeakAudiometer(0x0000ED7F);
        /// <summary>
        /// card7 = 0x0000ED80, with channel bases 0x0000ED80 and 0x0000EDB2. Channels 7A and 7B
        /// occupy indexes 12 and 13.
        /// </summary>
        private readonly IpauCard card7 = new IpauCard(0x0000ED80);
        private readonly DuckableObjectInput channel7APageBusInput = new DuckableObjectInput(0x0000ED83);
        private readonly OutputGainControl channel7AMixerOutput = new OutputGainControl(0x0000ED84);
        private readonly DuckableObjectInput channel7APgmInput = new DuckableObjectInput(0x0000ED85);
        private readonly DuckableObjectInput channel7ABgmInput = new DuckableObjectInput(0x0000ED86);
        private readonly EQFilterSet channel7AEqFilter = new EQFilterSet(0x0000ED8A);
        private readonly AudioObjectInput channel7AEqInput = new AudioObjectInput(0x0000ED8B);
        private readonly OutputGainControl channel7AEqOutput = new OutputGainControl(0x0000ED8C);
        private readonly ParametricEQBand channel7AEqBand1 = new ParametricEQBand(0x0000ED8D);
        private readonly ParametricEQBand channel7AEqBand2 = new ParametricEQBand(0x0000ED8E);
        private readonly ParametricEQBand channel7AEqBand3 = new ParametricEQBand(0x0000ED8F);
        private readonly ParametricEQBand channel7AEqBand4 = new ParametricEQBand(0x0000ED90);
        private readonly ParametricEQBand channel7AEqBand5 = new ParametricEQBand(0x0000ED91);
        private readonly ParametricEQBand channel7AEqBand6 = new ParametricEQBand(0x0000ED92);
        private readonly ParametricEQBand channel7AEqBand7 = new ParametricEQBand(0x0000ED93);
        private readonly ParametricEQBand channel7AEqBand8 = new ParametricEQBand(0x0000ED94);
        private readonly ParametricEQBand channel7AEqBand9 = new ParametricEQBand(0x0000ED95);
        private readonly AudioObjectInput channel7ADelayInput = new AudioObjectInput(0x0000EDA0);
        private readonly SignalDelay channel7ADelayOutput = new SignalDelay(0x0000EDA1);
        private readonly AmbientNoiseChannel channel7AAmbientNoise = new AmbientNoiseChannel(0x0000EDA2);
        private readonly RmsLevelSensor channel7ALevelSensor = new RmsLevelSensor(0x0000EDA3);
        private readonly TestInsert channel7ATestInsert = new TestInsert(0x0000EDA8);
        private readonly PeakAudiometer channel7AMeter = new PeakAudiometer(0x0000EDB1);
        /// <summary>
        /// Channel 7B has base 0x0000EDB2: page bus input 0x0000EDB5, meter 0x0000EDE3, one below
        /// card8.
        /// </summary>
        private readonly DuckableObjectInput channel7BPageBusInput = new DuckableObjectInput(0x0000EDB5);
        private readonly OutputGainControl channel7BMixerOutput = new OutputGainControl(0x0000EDB6);
        private readonly DuckableObjectInput channel7BPgmInput = new DuckableObjectInput(0x0000EDB7);
        private readonly DuckableObjectInput channel7BBgmInput = new DuckableObjectInput(0x0000EDB8);
        private readonly EQFilterSet channel7BEqFilter = new EQFilterSet(0x0000EDBC);
        private readonly AudioObjectInput channel7BEqInput = new AudioObjectInput(0x0000EDBD);
        private readonly OutputGainControl channel7BEqOutput = new OutputGainControl(0x0000EDBE);
        private readonly ParametricEQBand channel7BEqBand1 = new ParametricEQBand(0x0000EDBF);
        private readonly ParametricEQBand channel7BEqBand2 = new ParametricEQBand(0x0000EDC0);
        private readonly ParametricEQBand channel7BEqBand3 = new ParametricEQBand(0x0000EDC1);
        private readonly ParametricEQBand channel7BEqBand4 = new ParametricEQBand(0x0000EDC2);
        private readonly ParametricEQBand channel7BEqBand5 = new ParametricEQBand(0x0000EDC3);
        private readonly ParametricEQBand channel7BEqBand6 = new ParametricEQBand(0x0000EDC4);
        private readonly ParametricEQBand channel7BEqBand7 = new ParametricEQBand(0x0000EDC5);
        private readonly ParametricEQBand channel7BEqBand8 = new ParametricEQBand(0x0000EDC6);
        private readonly ParametricEQBand channel7BEqBand9 = new ParametricEQBand(0x0000EDC7);
        private readonly AudioObjectInput channel7BDelayInput = new AudioObjectInput(0x0000EDD2);
        private readonly SignalDelay channel7BDelayOutput = new SignalDelay(0x0000EDD3);
        private readonly AmbientNoiseChannel channel7BAmbientNoise = new AmbientNoiseChannel(0x0000EDD4);
        private readonly RmsLevelSensor channel7BLevelSensor = new RmsLevelSensor(0x0000EDD5);
        private readonly TestInsert channel7BTestInsert = new TestInsert(0x0000EDDA);
        private readonly PeakAudiometer channel7BMeter = new PeakAudiometer(0x0000EDE3);
        /// <summary>
        /// card8 = 0x0000EDE4 opens the last block. Channel 8B's meter, at 0x0000EDE4 + 0x63 =
        /// 0x0000EE47, is the highest value among the fields. AmbientNoiseManager's 0xFFE2 lies
        /// well above it, so the manager's value falls inside no block.
        /// </summary>
        private readonly IpauCard card8 = new IpauCard(0x0000EDE4);
        private readonly DuckableObjectInput channel8APageBusInput = new DuckableObjectInput(0x0000EDE7);
        private readonly OutputGainControl channel8AMixerOutput = new OutputGainControl(0x0000EDE8);
        private readonly DuckableObjectInput channel8APgmInput = new DuckableObjectInput(0x0000EDE9);
        private readonly DuckableObjectInput channel8ABgmInput = new DuckableObjectInput(0x0000EDEA);
        private readonly EQFilterSet channel8AEqFilter = new EQFilterSet(0x0000EDEE);
        private readonly AudioObjectInput channel8AEqInput = new AudioObjectInput(0x0000EDEF);
        private readonly OutputGainControl channel8AEqOutput = new OutputGainControl(0x0000EDF0);
        private readonly ParametricEQBand channel8AEqBand1 = new ParametricEQBand(0x0000EDF1);
        private readonly ParametricEQBand channel8AEqBand2 = new ParametricEQBand(0x0000EDF2);
        private readonly ParametricEQBand channel8AEqBand3 = new ParametricEQBand(0x0000EDF3);
        private readonly ParametricEQBand channel8AEqBand4 = new ParametricEQBand(0x0000EDF4);
        private readonly ParametricEQBand channel8AEqBand5 = new ParametricEQBand(0x0000EDF5);
        private readonly ParametricEQBand channel8AEqBand6 = new ParametricEQBand(0x0000EDF6);
        private readonly ParametricEQBand channel8AEqBand7 = new ParametricEQBand(0x0000EDF7);
        private readonly ParametricEQBand channel8AEqBand8 = new ParametricEQBand(0x0000EDF8);
        private readonly ParametricEQBand channel8AEqBand9 = new ParametricEQBand(0x0000EDF9);
        private readonly AudioObjectInput channel8ADelayInput = new AudioObjectInput(0x0000EE04);
        private readonly SignalDelay channel8ADelayOutput = new SignalDelay(0x0000EE05);
        private readonly AmbientNoiseChannel channel8AAmbientNoise = new AmbientNoiseChannel(0x0000EE06);
        private readonly RmsLevelSensor channel8ALevelSensor = new RmsLevelSensor(0x0000EE07);
        private readonly TestInsert channel8ATestInsert = new TestInsert(0x0000EE0C);
        private readonly PeakAudiometer channel8AMeter = new PeakAudiometer(0x0000EE15);
        /// <summary>
        /// Channel 8B has base 0x0000EE16: page bus input 0x0000EE19, Bgm input 0x0000EE1C, delay
        /// input 0x0000EE36. Its entries are the last element of every per-channel sequence, index
        /// 15.
        /// </summary>
        private readonly DuckableObjectInput channel8BPageBusInput = new DuckableObjectInput(0x0000EE19);
        private readonly OutputGainControl channel8BMixerOutput = new OutputGainControl(0x0000EE1A);
        private readonly DuckableObjectInput channel8BPgmInput = new DuckableObjectInput(0x0000EE1B);
        private readonly DuckableObjectInput channel8BBgmInput = new DuckableObjectInput(0x0000EE1C);
        private readonly EQFilterSet channel8BEqFilter = new EQFilterSet(0x0000EE20);
        private readonly AudioObjectInput channel8BEqInput = new AudioObjectInput(0x0000EE21);
        private readonly OutputGainControl channel8BEqOutput = new OutputGainControl(0x0000EE22);
        private readonly ParametricEQBand channel8BEqBand1 = new ParametricEQBand(0x0000EE23);
        private readonly ParametricEQBand channel8BEqBand2 = new ParametricEQBand(0x0000EE24);
        private readonly ParametricEQBand channel8BEqBand3 = new ParametricEQBand(0x0000EE25);
        private readonly ParametricEQBand channel8BEqBand4 = new ParametricEQBand(0x0000EE26);
        private readonly ParametricEQBand channel8BEqBand5 = new ParametricEQBand(0x0000EE27);
        private readonly ParametricEQBand channel8BEqBand6 = new ParametricEQBand(0x0000EE28);
        private readonly ParametricEQBand channel8BEqBand7 = new ParametricEQBand(0x0000EE29);
        private readonly ParametricEQBand channel8BEqBand8 = new ParametricEQBand(0x0000EE2A);
        private readonly ParametricEQBand channel8BEqBand9 = new ParametricEQBand(0x0000EE2B);
        private readonly AudioObjectInput channel8BDelayInput = new AudioObjectInput(0x0000EE36);
        private readonly SignalDelay channel8BDelayOutput = new SignalDelay(0x0000EE37);
        private readonly AmbientNoiseChannel channel8BAmbientNoise = new AmbientNoiseChannel(0x0000EE38);
        private readonly RmsLevelSensor channel8BLevelSensor = new RmsLevelSensor(0x0000EE39);
        private readonly TestInsert channel8BTestInsert = new TestInsert(0x0000EE3E);
        /// <summary>
        /// Last field of the eighth block. Per channel there are 4 inputs and outputs, 3 EQ
        /// objects, 9 bands, 2 delay objects, 2 noise and level objects and 2 test and meter
        /// objects, 22 in all. That gives 8 × (1 + 2 × 22) = 360 card-block fields, plus 18
        /// receivers and transmitters, for 378 fields.
        /// </summary>
        private readonly PeakAudiometer channel8BMeter = new PeakAudiometer(0x0000EE47);
        #endregion

        #region Public Properties
        /// <summary>
        /// The frame-wide ambient noise manager, created once by the property initializer and never
        /// replaced, because the property has no setter. Its value 0xFFE2 is written without
        /// leading zeros but lies outside every receiver, transmitter and card range. It is the
        /// only registered object exposed as its own property rather than inside a sequence.
        /// </summary>
        public AmbientNoiseManager AmbientNoiseManager { get; } = new AmbientNoiseManager(0xFFE2);
         #endregion

        #region Constructor
        /// <summary>
        /// Registers every object in the inherited Objects collection, each keyed by its Handle.
        /// The order follows the field declarations, except that AmbientNoiseManager is inserted
        /// between the transmitters and card1. Field and auto-property initializers run before this
        /// body, so no reference used here is null. Each TitanAmpFrameObjects creates its own set
        /// of device objects through those initializers.
        /// </summary>
        public TitanAmpFrameObjects()
        {
            // Receivers come first, 1 to 16. Each Add passes the object's Handle as the key, so
            // any lookup in Objects goes by Handle. The values passed to the constructors of all
            // registered objects are distinct and rise in declaration order, which keeps the set
            // easy to check when one is added.
            Objects.Add(receiver1.Handle, receiver1);
            Objects.Add(receiver2.Handle, receiver2);
            Objects.Add(receiver3.Handle, receiver3);
            Objects.Add(receiver4.Handle, receiver4);
            Objects.Add(receiver5.Handle, receiver5);
            Objects.Add(receiver6.Handle, receiver6);
            Objects.Add(receiver7.Handle, receiver7);
            Objects.Add(receiver8.Handle, receiver8);
            Objects.Add(receiver9.Handle, receiver9);
            Objects.Add(receiver10.Handle, receiver10);
            Objects.Add(receiver11.Handle, receiver11);
            Objects.Add(receiver12.Handle, receiver12);
            Objects.Add(receiver13.Handle, receiver13);
            Objects.Add(receiver14.Handle, receiver14);
            Objects.Add(receiver15.Handle, receiver15);
            Objects.Add(receiver16.Handle, receiver16);
            // The two transmitters follow the receivers, so the first eighteen Add calls cover the
            // unbroken run 0x0000EA93 to 0x0000EAA4.
            Objects.Add(transmitter1.Handle, transmitter1);
            Objects.Add(transmitter2.Handle, transmitter2);
            // The manager is read through its get-only auto-property, which returns the instance
            // built by its initializer each time. It is the nineteenth and last object registered
            // before the card blocks.
            Objects.Add(AmbientNoiseManager.Handle, AmbientNoiseManager);
            // From here registration goes card by card: the card, then channel A's twenty-two
            // objects, then channel B's, in field order. Each card contributes 45 Add calls (1 + 2
            // × 22), so card k's own Add is call number 20 + 45(k − 1): the 20th here for card1,
            // and the 335th for card8.
            Objects.Add(card1.Handle, card1);
            // Per-channel order: page bus input, mixer output, Pgm input, Bgm input, EQ filter
            // set, EQ input, EQ output, bands 1 to 9, delay input, delay output, ambient noise
            // channel, level sensor, test insert, meter. Every block below uses this same
            // sequence, so a new channel object belongs at the same spot in all sixteen channels.
            Objects.Add(channel1APageBusInput.Handle, channel1APageBusInput);
            Objects.Add(channel1AMixerOutput.Handle, channel1AMixerOutput);
            Objects.Add(channel1APgmInput.Handle, channel1APgmInput);
            Objects.Add(channel1ABgmInput.Handle, channel1ABgmInput);
            Objects.Add(channel1AEqFilter.Handle, channel1AEqFilter);
            Objects.Add(channel1AEqInput.Handle, channel1AEqInput);
            Objects.Add(channel1AEqOutput.Handle, channel1AEqOutput);
            Objects.Add(channel1AEqBand1.Handle, channel1AEqBand1);
            Objects.Add(channel1AEqBand2.Handle, channel1AEqBand2);
            Objects.Add(channel1AEqBand3.Handle, channel1AEqBand3);
            Objects.Add(channel1AEqBand4.Handle, channel1AEqBand4);
            Objects.Add(channel1AEqBand5.Handle, channel1AEqBand5);
            Objects.Add(channel1AEqBand6.Handle, channel1AEqBand6);
            Objects.Add(channel1AEqBand7.Handle, channel1AEqBand7);
            Objects.Add(channel1AEqBand8.Handle, channel1AEqBand8);
            Objects.Add(channel1AEqBand9.Handle, channel1AEqBand9);
            Objects.Add(channel1ADelayInput.Handle, channel1ADelayInput);
            Objects.Add(channel1ADelayOutput.Handle, channel1ADelayOutput);
            Objects.Add(channel1AAmbientNoise.Handle, channel1AAmbientNoise);
            Objects.Add(channel1ALevelSensor.Handle, channel1ALevelSensor);
            Objects.Add(channel1ATestInsert.Handle, channel1ATestInsert);
            Objects.Add(channel1AMeter.Handle, channel1AMeter);
            // Channel 1B is registered with the same twenty-two steps as 1A; only the channel name
            // differs.
            Objects.Add(channel1BPageBusInput.Handle, channel1BPageBusInput);
            Objects.Add(channel1BMixerOutput.Handle, channel1BMixerOutput);
            Objects.Add(channel1BPgmInput.Handle, channel1BPgmInput);
            Objects.Add(channel1BBgmInput.Handle, channel1BBgmInput);
            Objects.Add(channel1BEqFilter.Handle, channel1BEqFilter);
            Objects.Add(channel1BEqInput.Handle, channel1BEqInput);
            Objects.Add(channel1BEqOutput.Handle, channel1BEqOutput);
            Objects.Add(channel1BEqBand1.Handle, channel1BEqBand1);
            Objects.Add(channel1BEqBand2.Handle, channel1BEqBand2);
            Objects.Add(channel1BEqBand3.Handle, channel1BEqBand3);
            Objects.Add(channel1BEqBand4.Handle, channel1BEqBand4);
            Objects.Add(channel1BEqBand5.Handle, channel1BEqBand5);
            Objects.Add(channel1BEqBand6.Handle, channel1BEqBand6);
            Objects.Add(channel1BEqBand7.Handle, channel1BEqBand7);
            Objects.Add(channel1BEqBand8.Handle, channel1BEqBand8);
            Objects.Add(channel1BEqBand9.Handle, channel1BEqBand9);
            Objects.Add(channel1BDelayInput.Handle, channel1BDelayInput);
            Objects.Add(channel1BDelayOutput.Handle, channel1BDelayOutput);
            Objects.Add(channel1BAmbientNoise.Handle, channel1BAmbientNoise);
            Objects.Add(channel1BLevelSensor.Handle, channel1BLevelSensor);
            Objects.Add(channel1BTestInsert.Handle, channel1BTestInsert);
            Objects.Add(channel1BMeter.Handle, channel1BMeter);
            // card2's block starts with the 65th Add call (20 + 45); the block is identical to
            // card1's apart from the channel numbers.
            Objects.Add(card2.Handle, card2);
            Objects.Add(channel2APageBusInput.Handle, channel2APageBusInput);
            Objects.Add(channel2AMixerOutput.Handle, channel2AMixerOutput);
            Objects.Add(channel2APgmInput.Handle, channel2APgmInput);
            Objects.Add(channel2ABgmInput.Handle, channel2ABgmInput);
            Objects.Add(channel2AEqFilter.Handle, channel2AEqFilter);
            Objects.Add(channel2AEqInput.Handle, channel2AEqInput);
            Objects.Add(channel2AEqOutput.Handle, channel2AEqOutput);
            Objects.Add(channel2AEqBand1.Handle, channel2AEqBand1);
            Objects.Add(channel2AEqBand2.Handle, channel2AEqBand2);
            Objects.Add(channel2AEqBand3.Handle, channel2AEqBand3);
            Objects.Add(channel2AEqBand4.Handle, channel2AEqBand4);
            Objects.Add(channel2AEqBand5.Handle, channel2AEqBand5);
            Objects.Add(channel2AEqBand6.Handle, channel2AEqBand6);
            Objects.Add(channel2AEqBand7.Handle, channel2AEqBand7);
            Objects.Add(channel2AEqBand8.Handle, channel2AEqBand8);
            Objects.Add(channel2AEqBand9.Handle, channel2AEqBand9);
            Objects.Add(channel2ADelayInput.Handle, channel2ADelayInput);
            Objects.Add(channel2ADelayOutput.Handle, channel2ADelayOutput);
            Objects.Add(channel2AAmbientNoise.Handle, channel2AAmbientNoise);
            Objects.Add(channel2ALevelSensor.Handle, channel2ALevelSensor);
            Objects.Add(channel2ATestInsert.Handle, channel2ATestInsert);
            Objects.Add(channel2AMeter.Handle, channel2AMeter);
            Objects.Add(channel2BPageBusInput.Handle, channel2BPageBusInput);
            Objects.Add(channel2BMixerOutput.Handle, channel2BMixerOutput);
            Objects.Add(channel2BPgmInput.Handle, channel2BPgmInput);
            Objects.Add(channel2BBgmInput.Handle, channel2BBgmInput);
            Objects.Add(channel2BEqFilter.Handle, channel2BEqFilter);
            Objects.Add(channel2BEqInput.Handle, channel2BEqInput);
            Objects.Add(channel2BEqOutput.Handle, channel2BEqOutput);
            Objects.Add(channel2BEqBand1.Handle, channel2BEqBand1);
            Objects.Add(channel2BEqBand2.Handle, channel2BEqBand2);
            Objects.Add(channel2BEqBand3.Handle, channel2BEqBand3);
            Objects.Add(channel2BEqBand4.Handle, channel2BEqBand4);
            Objects.Add(channel2BEqBand5.Handle, channel2BEqBand5);
            Objects.Add(channel2BEqBand6.Handle, channel2BEqBand6);
            Objects.Add(channel2BEqBand7.Handle, channel2BEqBand7);
            Objects.Add(channel2BEqBand8.Handle, channel2BEqBand8);
            Objects.Add(channel2BEqBand9.Handle, channel2BEqBand9);
            Objects.Add(channel2BDelayInput.Handle, channel2BDelayInput);
            Objects.Add(channel2BDelayOutput.Handle, channel2BDelayOutput);
            Objects.Add(channel2BAmbientNoise.Handle, channel2BAmbientNoise);
            Objects.Add(channel2BLevelSensor.Handle, channel2BLevelSensor);
            Objects.Add(channel2BTestInsert.Handle, channel2BTestInsert);
            Objects.Add(channel2BMeter.Handle, channel2BMeter);
            // card3's block starts with the 110th Add call.
            Objects.Add(card3.Handle, card3);
            Objects.Add(channel3APageBusInput.Handle, channel3APageBusInput);
            Objects.Add(channel3AMixerOutput.Handle, channel3AMixerOutput);
            Objects.Add(channel3APgmInput.Handle, channel3APgmInput);
            Objects.Add(channel3ABgmInput.Handle, channel3ABgmInput);
            Objects.Add(channel3AEqFilter.Handle, channel3AEqFilter);
            Objects.Add(channel3AEqInput.Handle, channel3AEqInput);
            Objects.Add(channel3AEqOutput.Handle, channel3AEqOutput);
            Objects.Add(channel3AEqBand1.Handle, channel3AEqBand1);
            Objects.Add(channel3AEqBand2.Handle, channel3AEqBand2);
            Objects.Add(channel3AEqBand3.Handle, channel3AEqBand3);
            Objects.Add(channel3AEqBand4.Handle, channel3AEqBand4);
            Objects.Add(channel3AEqBand5.Handle, channel3AEqBand5);
            Objects.Add(channel3AEqBand6.Handle, channel3AEqBand6);
            Objects.Add(channel3AEqBand7.Handle, channel3AEqBand7);
            Objects.Add(channel3AEqBand8.Handle, channel3AEqBand8);
            Objects.Add(channel3AEqBand9.Handle, channel3AEqBand9);
            Objects.Add(channel3ADelayInput.Handle, channel3ADelayInput);
            Objects.Add(channel3ADelayOutput.Handle, channel3ADelayOutput);
            Objects.Add(channel3AAmbientNoise.Handle, channel3AAmbientNoise);
            Objects.Add(channel3ALevelSensor.Handle, channel3ALevelSensor);
            Objects.Add(channel3ATestInsert.Handle, channel3ATestInsert);
            Objects.Add(channel3AMeter.Handle, channel3AMeter);
            Objects.Add(channel3BPageBusInput.Handle, channel3BPageBusInput);
            Objects.Add(channel3BMixerOutput.Handle, channel3BMixerOutput);
            Objects.Add(channel3BPgmInput.Handle, channel3BPgmInput);
            Objects.Add(channel3BBgmInput.Handle, channel3BBgmInput);
            Objects.Add(channel3BEqFilter.Handle, channel3BEqFilter);
            Objects.Add(channel3BEqInput.Handle, channel3BEqInput);
            Objects.Add(channel3BEqOutput.Handle, channel3BEqOutput);
            Objects.Add(channel3BEqBand1.Handle, channel3BEqBand1);
            Objects.Add(channel3BEqBand2.Handle, channel3BEqBand2);
            Objects.Add(channel3BEqBand3.Handle, channel3BEqBand3);
            Objects.Add(channel3BEqBand4.Handle, channel3BEqBand4);
            Objects.Add(channel3BEqBand5.Handle, channel3BEqBand5);
            Objects.Add(channel3BEqBand6.Handle, channel3BEqBand6);
            Objects.Add(channel3BEqBand7.Handle, channel3BEqBand7);
            Objects.Add(channel3BEqBand8.Handle, channel3BEqBand8);
            Objects.Add(channel3BEqBand9.Handle, channel3BEqBand9);
            Objects.Add(channel3BDelayInput.Handle, channel3BDelayInput);
            Objects.Add(channel3BDelayOutput.Handle, channel3BDelayOutput);
            Objects.Add(channel3BAmbientNoise.Handle, channel3BAmbientNoise);
            Objects.Add(channel3BLevelSensor.Handle, channel3BLevelSensor);
            Objects.Add(channel3BTestInsert.Handle, channel3BTestInsert);
            Objects.Add(channel3BMeter.Handle, channel3BMeter);
            // card4's block starts with the 155th Add call.
            Objects.Add(card4.Handle, card4);
            Objects.Add(channel4APageBusInput.Handle, channel4APageBusInput);
            Objects.Add(channel4AMixerOutput.Handle, channel4AMixerOutput);
            Objects.Add(channel4APgmInput.Handle, channel4APgmInput);
            Objects.Add(channel4ABgmInput.Handle, channel4ABgmInput);
            Objects.Add(channel4AEqFilter.Handle, channel4AEqFilter);
            Objects.Add(channel4AEqInput.Handle, channel4AEqInput);
            Objects.Add(channel4AEqOutput.Handle, channel4AEqOutput);
            Objects.Add(channel4AEqBand1.Handle, channel4AEqBand1);
            Objects.Add(channel4AEqBand2.Handle, channel4AEqBand2);
            Objects.Add(channel4AEqBand3.Handle, channel4AEqBand3);
            Objects.Add(channel4AEqBand4.Handle, channel4AEqBand4);
            Objects.Add(channel4AEqBand5.Handle, channel4AEqBand5);
            Objects.Add(channel4AEqBand6.Handle, channel4AEqBand6);
            Objects.Add(channel4AEqBand7.Handle, channel4AEqBand7);
            Objects.Add(channel4AEqBand8.Handle, channel4AEqBand8);
            Objects.Add(channel4AEqBand9.Handle, channel4AEqBand9);
            Objects.Add(channel4ADelayInput.Handle, channel4ADelayInput);
            Objects.Add(channel4ADelayOutput.Handle, channel4ADelayOutput);
            Objects.Add(channel4AAmbientNoise.Handle, channel4AAmbientNoise);
            Objects.Add(channel4ALevelSensor.Handle, channel4ALevelSensor);
            Objects.Add(channel4ATestInsert.Handle, channel4ATestInsert);
            Objects.Add(channel4AMeter.Handle, channel4AMeter);
            Objects.Add(channel4BPageBusInput.Handle, channel4BPageBusInput);
            Objects.Add(channel4BMixerOutput.Handle, channel4BMixerOutput);
            Objects.Add(channel4BPgmInput.Handle, channel4BPgmInput);
            Objects.Add(channel4BBgmInput.Handle, channel4BBgmInput);
            Objects.Add(channel4BEqFilter.Handle, channel4BEqFilter);
            Objects.Add(channel4BEqInput.Handle, channel4BEqInput);
            Objects.Add(channel4BEqOutput.Handle, channel4BEqOutput);
            Objects.Add(channel4BEqBand1.Handle, channel4BEqBand1);
            Objects.Add(channel4BEqBand2.Handle, channel4BEqBand2);
            Objects.Add(channel4BEqBand3.Handle, channel4BEqBand3);
            Objects.Add(channel4BEqBand4.Handle, channel4BEqBand4);
            Objects.Add(channel4BEqBand5.Handle, channel4BEqBand5);
            Objects.Add(channel4BEqBand6.Handle, channel4BEqBand6);
            Objects.Add(channel4BEqBand7.Handle, channel4BEqBand7);
            Objects.Add(channel4BEqBand8.Handle, channel4BEqBand8);
            Objects.Add(channel4BEqBand9.Handle, channel4BEqBand9);
            Objects.Add(channel4BDelayInput.Handle, channel4BDelayInput);
            Objects.Add(channel4BDelayOutput.Handle, channel4BDelayOutput);
            Objects.Add(channel4BAmbientNoise.Handle, channel4BAmbientNoise);
            Objects.Add(channel4BLevelSensor.Handle, channel4BLevelSensor);
            Objects.Add(channel4BTestInsert.Handle, channel4BTestInsert);
            Objects.Add(channel4BMeter.Handle, channel4BMeter);
            // card5's block starts with the 200th Add call.
            Objects.Add(card5.Handle, card5);
            Objects.Add(channel5APageBusInput.Handle, channel5APageBusInput);
            Objects.Add(channel5AMixerOutput.Handle, channel5AMixerOutput);
            Objects.Add(channel5APgmInput.Handle, channel5APgmInput);
            Objects.Add(channel5ABgmInput.Handle, channel5ABgmInput);
            Objects.Add(channel5AEqFilter.Handle, channel5AEqFilter);
            Objects.Add(channel5AEqInput.Handle, channel5AEqInput);
            Objects.Add(channel5AEqOutput.Handle, channel5AEqOutput);
            Objects.Add(channel5AEqBand1.Handle, channel5AEqBand1);
            Objects.Add(channel5AEqBand2.Handle, channel5AEqBand2);
            Objects.Add(channel5AEqBand3.Handle, channel5AEqBand3);
            Objects.Add(channel5AEqBand4.Handle, channel5AEqBand4);
            Objects.Add(channel5AEqBand5.Handle, channel5AEqBand5);
            Objects.Add(channel5AEqBand6.Handle, channel5AEqBand6);
            Objects.Add(channel5AEqBand7.Handle, channel5AEqBand7);
            Objects.Add(channel5AEqBand8.Handle, channel5AEqBand8);
            Objects.Add(channel5AEqBand9.Handle, channel5AEqBand9);
            Objects.Add(channel5ADelayInput.Handle, channel5ADelayInput);
            Objects.Add(channel5ADelayOutput.Handle, channel5ADelayOutput);
            Objects.Add(channel5AAmbientNoise.Handle, channel5AAmbientNoise);
            Objects.Add(channel5ALevelSensor.Handle, channel5ALevelSensor);
            Objects.Add(channel5ATestInsert.Handle, channel5ATestInsert);
            Objects.Add(channel5AMeter.Handle, channel5AMeter);
            Objects.Add(channel5BPageBusInput.Handle, channel5BPageBusInput);
            Objects.Add(channel5BMixerOutput.Handle, channel5BMixerOutput);
            Objects.Add(channel5BPgmInput.Handle, channel5BPgmInput);
            Objects.Add(channel5BBgmInput.Handle, channel5BBgmInput);
            Objects.Add(channel5BEqFilter.Handle, channel5BEqFilter);
            Objects.Add(channel5BEqInput.Handle, channel5BEqInput);
            Objects.Add(channel5BEqOutput.Handle, channel5BEqOutput);
            Objects.Add(channel5BEqBand1.Handle, channel5BEqBand1);
            Objects.Add(channel5BEqBand2.Handle, channel5BEqBand2);
            Objects.Add(channel5BEqBand3.Handle, channel5BEqBand3);
            Objects.Add(channel5BEqBand4.Handle, channel5BEqBand4);
            Objects.Add(channel5BEqBand5.Handle, channel5BEqBand5);
            Objects.Add(channel5BEqBand6.Handle, channel5BEqBand6);
            Objects.Add(channel5BEqBand7.Handle, channel5BEqBand7);
            Objects.Add(channel5BEqBand8.Handle, channel5BEqBand8);
            Objects.Add(channel5BEqBand9.Handle, channel5BEqBand9);
            Objects.Add(channel5BDelayInput.Handle, channel5BDelayInput);
            Objects.Add(channel5BDelayOutput.Handle, channel5BDelayOutput);
            Objects.Add(channel5BAmbientNoise.Handle, channel5BAmbientNoise);
            Objects.Add(channel5BLevelSensor.Handle, channel5BLevelSensor);
            Objects.Add(channel5BTestInsert.Handle, channel5BTestInsert);
            Objects.Add(channel5BMeter.Handle, channel5BMeter);
            // card6's block starts with the 245th Add call.
            Objects.Add(card6.Handle, card6);
            Objects.Add(channel6APageBusInput.Handle, channel6APageBusInput);
            Objects.Add(channel6AMixerOutput.Handle, channel6AMixerOutput);
            Objects.Add(channel6APgmInput.Handle, channel6APgmInput);
            Objects.Add(channel6ABgmInput.Handle, channel6ABgmInput);
            Objects.Add(channel6AEqFilter.Handle, channel6AEqFilter);
            Objects.Add(channel6AEqInput.Handle, channel6AEqInput);
            Objects.Add(channel6AEqOutput.Handle, channel6AEqOutput);
            Objects.Add(channel6AEqBand1.Handle, channel6AEqBand1);
            Objects.Add(channel6AEqBand2.Handle, channel6AEqBand2);
            Objects.Add(channel6AEqBand3.Handle, channel6AEqBand3);
            Objects.Add(channel6AEqBand4.Handle, channel6AEqBand4);
            Objects.Add(channel6AEqBand5.Handle, channel6AEqBand5);
            Objects.Add(channel6AEqBand6.Handle, channel6AEqBand6);
            Objects.Add(channel6AEqBand7.Handle, channel6AEqBand7);
            Objects.Add(channel6AEqBand8.Handle, channel6AEqBand8);
            Objects.Add(channel6AEqBand9.Handle, channel6AEqBand9);
            Objects.Add(channel6ADelayInput.Handle, channel6ADelayInput);
            Objects.Add(channel6ADelayOutput.Handle, channel6ADelayOutput);
            Objects.Add(channel6AAmbientNoise.Handle, channel6AAmbientNoise);
            Objects.Add(channel6ALevelSensor.Handle, channel6ALevelSensor);
            Objects.Add(channel6ATestInsert.Handle, channel6ATestInsert);
            Objects.Add(channel6AMeter.Handle, channel6AMeter);
            Objects.Add(channel6BPageBusInput.Handle, channel6BPageBusInput);
            Objects.Add(channel6BMixerOutput.Handle, channel6BMixerOutput);
            Objects.Add(channel6BPgmInput.Handle, channel6BPgmInput);
            Objects.Add(channel6BBgmInput.Handle, channel6BBgmInput);
            Objects.Add(channel6BEqFilter.Handle, channel6BEqFilter);
            Objects.Add(channel6BEqInput.Handle, channel6BEqInput);
            Objects.Add(channel6BEqOutput.Handle, channel6BEqOutput);
            Objects.Add(channel6BEqBand1.Handle, channel6BEqBand1);
            Objects.Add(channel6BEqBand2.Handle, channel6BEqBand2);
            Objects.Add(channel6BEqBand3.Handle, channel6BEqBand3);
            Objects.Add(channel6BEqBand4.Handle, channel6BEqBand4);
            Objects.Add(channel6BEqBand5.Handle, channel6BEqBand5);
            Objects.Add(channel6BEqBand6.Handle, channel6BEqBand6);
            Objects.Add(channel6BEqBand7.Handle, channel6BEqBand7);
            Objects.Add(channel6BEqBand8.Handle, channel6BEqBand8);
            Objects.Add(channel6BEqBand9.Handle, channel6BEqBand9);
            Objects.Add(channel6BDelayInput.Handle, channel6BDelayInput);
            Objects.Add(channel6BDelayOutput.Handle, channel6BDelayOutput);
            Objects.Add(channel6BAmbientNoise.Handle, channel6BAmbientNoise);
            Objects.Add(channel6BLevelSensor.Handle, channel6BLevelSensor);
            Objects.Add(channel6BTestInsert.Handle, channel6BTestInsert);
            Objects.Add(channel6BMeter.Handle, channel6BMeter);
            // card7's block starts with the 290th Add call.
            Objects.Add(card7.Handle, card7);
            Objects.Add(channel7APageBusInput.Handle, channel7APageBusInput);
            Objects.Add(channel7AMixerOutput.Handle, channel7AMixerOutput);
            Objects.Add(channel7APgmInput.Handle, channel7APgmInput);
            Objects.Add(channel7ABgmInput.Handle, channel7ABgmInput);
            Objects.Add(channel7AEqFilter.Handle, channel7AEqFilter);
            Objects.Add(channel7AEqInput.Handle, channel7AEqInput);
            Objects.Add(channel7AEqOutput.Handle, channel7AEqOutput);
            Objects.Add(channel7AEqBand1.Handle, channel7AEqBand1);
            Objects.Add(channel7AEqBand2.Handle, channel7AEqBand2);
            Objects.Add(channel7AEqBand3.Handle, channel7AEqBand3);
            Objects.Add(channel7AEqBand4.Handle, channel7AEqBand4);
            Objects.Add(channel7AEqBand5.Handle, channel7AEqBand5);
            Objects.Add(channel7AEqBand6.Handle, channel7AEqBand6);
            Objects.Add(channel7AEqBand7.Handle, channel7AEqBand7);
            Objects.Add(channel7AEqBand8.Handle, channel7AEqBand8);
            Objects.Add(channel7AEqBand9.Handle, channel7AEqBand9);
            Objects.Add(channel7ADelayInput.Handle, channel7ADelayInput);
            Objects.Add(channel7ADelayOutput.Handle, channel7ADelayOutput);
            Objects.Add(channel7AAmbientNoise.Handle, channel7AAmbientNoise);
            Objects.Add(channel7ALevelSensor.Handle, channel7ALevelSensor);
            Objects.Add(channel7ATestInsert.Handle, channel7ATestInsert);
            Objects.Add(channel7AMeter.Handle, channel7AMeter);
            Objects.Add(channel7BPageBusInput.Handle, channel7BPageBusInput);
            Objects.Add(channel7BMixerOutput.Handle, channel7BMixerOutput);
            Objects.Add(channel7BPgmInput.Handle, channel7BPgmInput);
            Objects.Add(channel7BBgmInput.Handle, channel7BBgmInput);
            Objects.Add(channel7BEqFilter.Handle, channel7BEqFilter);
            Objects.Add(channel7BEqInput.Handle, channel7BEqInput);
            Objects.Add(channel7BEqOutput.Handle, channel7BEqOutput);
            Objects.Add(channel7BEqBand1.Handle, channel7BEqBand1);
            Objects.Add(channel7BEqBand2.Handle, channel7BEqBand2);
            Objects.Add(channel7BEqBand3.Handle, channel7BEqBand3);
            Objects.Add(channel7BEqBand4.Handle, channel7BEqBand4);
            Objects.Add(channel7BEqBand5.Handle, channel7BEqBand5);
            Objects.Add(channel7BEqBand6.Handle, channel7BEqBand6);
            Objects.Add(channel7BEqBand7.Handle, channel7BEqBand7);
            Objects.Add(channel7BEqBand8.Handle, channel7BEqBand8);
            Objects.Add(channel7BEqBand9.Handle, channel7BEqBand9);
            Objects.Add(channel7BDelayInput.Handle, channel7BDelayInput);
            Objects.Add(channel7BDelayOutput.Handle, channel7BDelayOutput);
            Objects.Add(channel7BAmbientNoise.Handle, channel7BAmbientNoise);
            Objects.Add(channel7BLevelSensor.Handle, channel7BLevelSensor);
            Objects.Add(channel7BTestInsert.Handle, channel7BTestInsert);
            Objects.Add(channel7BMeter.Handle, channel7BMeter);
            // card8's block starts with the 335th Add call. Its 45 calls end the constructor at
            // 379.
            Objects.Add(card8.Handle, card8);
            Objects.Add(channel8APageBusInput.Handle, channel8APageBusInput);
            Objects.Add(channel8AMixerOutput.Handle, channel8AMixerOutput);
            Objects.Add(channel8APgmInput.Handle, channel8APgmInput);
            Objects.Add(channel8ABgmInput.Handle, channel8ABgmInput);
            Objects.Add(channel8AEqFilter.Handle, channel8AEqFilter);
            Objects.Add(channel8AEqInput.Handle, channel8AEqInput);
            Objects.Add(channel8AEqOutput.Handle, channel8AEqOutput);
            Objects.Add(channel8AEqBand1.Handle, channel8AEqBand1);
            Objects.Add(channel8AEqBand2.Handle, channel8AEqBand2);
            Objects.Add(channel8AEqBand3.Handle, channel8AEqBand3);
            Objects.Add(channel8AEqBand4.Handle, channel8AEqBand4);
            Objects.Add(channel8AEqBand5.Handle, channel8AEqBand5);
            Objects.Add(channel8AEqBand6.Handle, channel8AEqBand6);
            Objects.Add(channel8AEqBand7.Handle, channel8AEqBand7);
            Objects.Add(channel8AEqBand8.Handle, channel8AEqBand8);
            Objects.Add(channel8AEqBand9.Handle, channel8AEqBand9);
            Objects.Add(channel8ADelayInput.Handle, channel8ADelayInput);
            Objects.Add(channel8ADelayOutput.Handle, channel8ADelayOutput);
            Objects.Add(channel8AAmbientNoise.Handle, channel8AAmbientNoise);
            Objects.Add(channel8ALevelSensor.Handle, channel8ALevelSensor);
            Objects.Add(channel8ATestInsert.Handle, channel8ATestInsert);
            Objects.Add(channel8AMeter.Handle, channel8AMeter);
            Objects.Add(channel8BPageBusInput.Handle, channel8BPageBusInput);
            Objects.Add(channel8BMixerOutput.Handle, channel8BMixerOutput);
            Objects.Add(channel8BPgmInput.Handle, channel8BPgmInput);
            Objects.Add(channel8BBgmInput.Handle, channel8BBgmInput);
            Objects.Add(channel8BEqFilter.Handle, channel8BEqFilter);
            Objects.Add(channel8BEqInput.Handle, channel8BEqInput);
            Objects.Add(channel8BEqOutput.Handle, channel8BEqOutput);
            Objects.Add(channel8BEqBand1.Handle, channel8BEqBand1);
            Objects.Add(channel8BEqBand2.Handle, channel8BEqBand2);
            Objects.Add(channel8BEqBand3.Handle, channel8BEqBand3);
            Objects.Add(channel8BEqBand4.Handle, channel8BEqBand4);
            Objects.Add(channel8BEqBand5.Handle, channel8BEqBand5);
            Objects.Add(channel8BEqBand6.Handle, channel8BEqBand6);
            Objects.Add(channel8BEqBand7.Handle, channel8BEqBand7);
            Objects.Add(channel8BEqBand8.Handle, channel8BEqBand8);
            Objects.Add(channel8BEqBand9.Handle, channel8BEqBand9);
            Objects.Add(channel8BDelayInput.Handle, channel8BDelayInput);
            Objects.Add(channel8BDelayOutput.Handle, channel8BDelayOutput);
            Objects.Add(channel8BAmbientNoise.Handle, channel8BAmbientNoise);
            Objects.Add(channel8BLevelSensor.Handle, channel8BLevelSensor);
            Objects.Add(channel8BTestInsert.Handle, channel8BTestInsert);
            // Last registration. The total of 379 Add calls matches the 378 fields plus
            // AmbientNoiseManager, so every field is registered exactly once.
            Objects.Add(channel8BMeter.Handle, channel8BMeter);
        }

        #endregion

        #region Overriden Properties
        /// <summary>
        /// Overrides the base sequence with the sixteen receiver fields in numeric order. As an
        /// iterator it builds no list; each enumeration starts afresh from receiver1. Count() walks
        /// all sixteen yields, and ElementAt(i) walks i + 1 of them, so a caller that indexes
        /// repeatedly should copy the sequence into a list first.
        /// </summary>
        public override IEnumerable<Receiver> Receivers
        {
            // C# runs an iterator getter lazily: no yield executes until MoveNext is called, and
            // each yield pauses there. A caller that stops after the first match never reaches the
            // later fields.
            get
            {
                // The order of these yields fixes the index callers see. Moving one line shifts
                // every later receiver's position by one.
                yield return receiver1;
                yield return receiver2;
                yield return receiver3;
                yield return receiver4;
                yield return receiver5;
                yield return receiver6;
                yield return receiver7;
                yield return receiver8;
                yield return receiver9;
                yield return receiver10;
                yield return receiver11;
                yield return receiver12;
                yield return receiver13;
                yield return receiver14;
                yield return receiver15;
                yield return receiver16;
            }
        }

        /// <summary>
        /// Two elements, transmitter1 then transmitter2. Through the override, callers holding a
        /// TitanZoneOwnerObjects reference get them without knowing the field names.
        /// </summary>
        public override IEnumerable<Transmitter> Transmitters
        {
            get
            {
                // Same lazy rule as Receivers: transmitter2 is only reached if the caller asks for
                // a second element.
                yield return transmitter1;
                yield return transmitter2;
            }
        }

        /// <summary>
        /// Not an override, so it is visible only on this type. Card k (1-based) sits at index k −
        /// 1 and owns the entries at indexes 2(k − 1) and 2(k − 1) + 1 of every per-channel
        /// sequence. For example, card5 at index 4 owns indexes 8 and 9, the channel 5A and 5B
        /// objects.
        /// </summary>
        public IEnumerable<IpauCard> AmplifierCards
        {
            get
            {
                yield return card1;
                yield return card2;
                yield return card3;
                yield return card4;
                yield return card5;
                yield return card6;
                yield return card7;
                yield return card8;
            }
        }

        /// <summary>
        /// Sixteen entries ordered 1A, 1B, 2A … 8B. Index i maps to card i / 2 + 1 (integer
        /// division), side A when i is even and B when i is odd. For i = 13: 13 / 2 = 6, giving
        /// card 7, and 13 is odd, giving side B, which is channel7BPageBusInput. Every per-channel
        /// sequence below uses this order.
        /// </summary>
        public override IEnumerable<DuckableObjectInput> PageBusInputs
        {
            get
            {
                // Reordering these yields would break the pairing by index with the other
                // per-channel sequences and with AmplifierCards, so any change must be made in all
                // of them together.
                yield return channel1APageBusInput;
                yield return channel1BPageBusInput;
                yield return channel2APageBusInput;
                yield return channel2BPageBusInput;
                yield return channel3APageBusInput;
                yield return channel3BPageBusInput;
                yield return channel4APageBusInput;
                yield return channel4BPageBusInput;
                yield return channel5APageBusInput;
                yield return channel5BPageBusInput;
                yield return channel6APageBusInput;
                yield return channel6BPageBusInput;
                yield return channel7APageBusInput;
                yield return channel7BPageBusInput;
                yield return channel8APageBusInput;
                yield return channel8BPageBusInput;
            }
        }

        /// <summary>
        /// Element i here and element i of PageBusInputs belong to the same channel. For example,
        /// index 0 pairs channel1AMixerOutput (offset + 4) with channel1APageBusInput (offset + 3).
        /// </summary>
        public override IEnumerable<OutputGainControl> MixerOutputs
        {
            get
            {
                yield return channel1AMixerOutput;
                yield return channel1BMixerOutput;
                yield return channel2AMixerOutput;
                yield return channel2BMixerOutput;
                yield return channel3AMixerOutput;
                yield return channel3BMixerOutput;
                yield return channel4AMixerOutput;
                yield return channel4BMixerOutput;
                yield return channel5AMixerOutput;
                yield return channel5BMixerOutput;
                yield return channel6AMixerOutput;
                yield return channel6BMixerOutput;
                yield return channel7AMixerOutput;
                yield return channel7BMixerOutput;
                yield return channel8AMixerOutput;
                yield return channel8BMixerOutput;
            }
        }

        /// <summary>
        /// Pgm inputs, new on this type rather than overriding, while BgmInputs below is an
        /// override. Code typed as the base class therefore sees the Bgm inputs but not these.
        /// </summary>
        public IEnumerable<DuckableObjectInput> PgmInputs
        {
            get
            {
                // Like PageBusInputs, the first element is channel 1A's (value 0x0000EB2D =
                // 0x0000EB28 + 5) and the last is channel 8B's.
                yield return channel1APgmInput;
                yield return channel1BPgmInput;
                yield return channel2APgmInput;
                yield return channel2BPgmInput;
                yield return channel3APgmInput;
                yield return channel3BPgmInput;
                yield return channel4APgmInput;
                yield return channel4BPgmInput;
                yield return channel5APgmInput;
                yield return channel5BPgmInput;
                yield return channel6APgmInput;
                yield return channel6BPgmInput;
                yield return channel7APgmInput;
                yield return channel7BPgmInput;
                yield return channel8APgmInput;
                yield return channel8BPgmInput;
            }
        }

        /// <summary>
        /// Overrides the base sequence. It yields the same DuckableObjectInput type as
        /// PageBusInputs and PgmInputs, so only the property read distinguishes the three kinds of
        /// input.
        /// </summary>
        public override IEnumerable<DuckableObjectInput> BgmInputs
        {
            get
            {
                yield return channel1ABgmInput;
                yield return channel1BBgmInput;
                yield return channel2ABgmInput;
                yield return channel2BBgmInput;
                yield return channel3ABgmInput;
                yield return channel3BBgmInput;
                yield return channel4ABgmInput;
                yield return channel4BBgmInput;
                yield return channel5ABgmInput;
                yield return channel5BBgmInput;
                yield return channel6ABgmInput;
                yield return channel6BBgmInput;
                yield return channel7ABgmInput;
                yield return channel7BBgmInput;
                yield return channel8ABgmInput;
                yield return channel8BBgmInput;
            }
        }

        /// <summary>
        /// One EQFilterSet per channel, at offset + 0xA in each half-block. Channel order matches
        /// the other sequences, so element i's bands are element i of EqBands1 through EqBands9.
        /// </summary>
        public IEnumerable<EQFilterSet> EqFilterSets
        {
            get
            {
                yield return channel1AEqFilter;
                yield return channel1BEqFilter;
                yield return channel2AEqFilter;
                yield return channel2BEqFilter;
                yield return channel3AEqFilter;
                yield return channel3BEqFilter;
                yield return channel4AEqFilter;
                yield return channel4BEqFilter;
                yield return channel5AEqFilter;
                yield return channel5BEqFilter;
                yield return channel6AEqFilter;
                yield return channel6BEqFilter;
                yield return channel7AEqFilter;
                yield return channel7BEqFilter;
                yield return channel8AEqFilter;
                yield return channel8BEqFilter;
            }
        }

        /// <summary>
        /// EQ inputs share the AudioObjectInput type with DelayInputs; only these two separate
        /// sequences keep them apart. Index i gives channel i's object at offset + 0xB.
        /// </summary>
        public IEnumerable<AudioObjectInput> EqInputs
        {
            get
            {
                yield return channel1AEqInput;
                yield return channel1BEqInput;
                yield return channel2AEqInput;
                yield return channel2BEqInput;
                yield return channel3AEqInput;
                yield return channel3BEqInput;
                yield return channel4AEqInput;
                yield return channel4BEqInput;
                yield return channel5AEqInput;
                yield return channel5BEqInput;
                yield return channel6AEqInput;
                yield return channel6BEqInput;
                yield return channel7AEqInput;
                yield return channel7BEqInput;
                yield return channel8AEqInput;
                yield return channel8BEqInput;
            }
        }

        /// <summary>
        /// OutputGainControl, like MixerOutputs. Element i here and element i of MixerOutputs
        /// belong to the same channel but are different objects: for channel 1A, 0x0000EB34 (+ 0xC)
        /// versus 0x0000EB2C (+ 4).
        /// </summary>
        public IEnumerable<OutputGainControl> EqOutputs
        {
            get
            {
                yield return channel1AEqOutput;
                yield return channel1BEqOutput;
                yield return channel2AEqOutput;
                yield return channel2BEqOutput;
                yield return channel3AEqOutput;
                yield return channel3BEqOutput;
                yield return channel4AEqOutput;
                yield return channel4BEqOutput;
                yield return channel5AEqOutput;
                yield return channel5BEqOutput;
                yield return channel6AEqOutput;
                yield return channel6BEqOutput;
                yield return channel7AEqOutput;
                yield return channel7BEqOutput;
                yield return channel8AEqOutput;
                yield return channel8BEqOutput;
            }
        }

        /// <summary>
        /// Delay inputs at offset + 0x20 in each half-block; for channel 2B, at index 3, that is
        /// 0x0000EBBE + 0x20 = 0x0000EBDE.
        /// </summary>
        public IEnumerable<AudioObjectInput> DelayInputs
        {
            get
            {
                yield return channel1ADelayInput;
                yield return channel1BDelayInput;
                yield return channel2ADelayInput;
                yield return channel2BDelayInput;
                yield return channel3ADelayInput;
                yield return channel3BDelayInput;
                yield return channel4ADelayInput;
                yield return channel4BDelayInput;
                yield return channel5ADelayInput;
                yield return channel5BDelayInput;
                yield return channel6ADelayInput;
                yield return channel6BDelayInput;
                yield return channel7ADelayInput;
                yield return channel7BDelayInput;
                yield return channel8ADelayInput;
                yield return channel8BDelayInput;
            }
        }

        /// <summary>
        /// SignalDelay objects at offset + 0x21, each paired by index with the DelayInputs element
        /// one value below it.
        /// </summary>
        public IEnumerable<SignalDelay> DelayOutputs
        {
            get
            {
                yield return channel1ADelayOutput;
                yield return channel1BDelayOutput;
                yield return channel2ADelayOutput;
                yield return channel2BDelayOutput;
                yield return channel3ADelayOutput;
                yield return channel3BDelayOutput;
                yield return channel4ADelayOutput;
                yield return channel4BDelayOutput;
                yield return channel5ADelayOutput;
                yield return channel5BDelayOutput;
                yield return channel6ADelayOutput;
                yield return channel6BDelayOutput;
                yield return channel7ADelayOutput;
                yield return channel7BDelayOutput;
                yield return channel8ADelayOutput;
                yield return channel8BDelayOutput;
            }
        }

        /// <summary>
        /// The per-channel ambient noise objects. The single frame-wide manager is not part of this
        /// sequence and is reached only through AmbientNoiseManager.
        /// </summary>
        public IEnumerable<AmbientNoiseChannel> AmbientNoiseChannels
        {
            get
            {
                yield return channel1AAmbientNoise;
                yield return channel1BAmbientNoise;
                yield return channel2AAmbientNoise;
                yield return channel2BAmbientNoise;
                yield return channel3AAmbientNoise;
                yield return channel3BAmbientNoise;
                yield return channel4AAmbientNoise;
                yield return channel4BAmbientNoise;
                yield return channel5AAmbientNoise;
                yield return channel5BAmbientNoise;
                yield return channel6AAmbientNoise;
                yield return channel6BAmbientNoise;
                yield return channel7AAmbientNoise;
                yield return channel7BAmbientNoise;
                yield return channel8AAmbientNoise;
                yield return channel8BAmbientNoise;
            }
        }

        /// <summary>
        /// RMS level sensors at offset + 0x23, directly after each channel's ambient noise channel;
        /// index i in both sequences refers to the same channel.
        /// </summary>
        public IEnumerable<RmsLevelSensor> LevelSensors
        {
            get
            {
                yield return channel1ALevelSensor;
                yield return channel1BLevelSensor;
                yield return channel2ALevelSensor;
                yield return channel2BLevelSensor;
                yield return channel3ALevelSensor;
                yield return channel3BLevelSensor;
                yield return channel4ALevelSensor;
                yield return channel4BLevelSensor;
                yield return channel5ALevelSensor;
                yield return channel5BLevelSensor;
                yield return channel6ALevelSensor;
                yield return channel6BLevelSensor;
                yield return channel7ALevelSensor;
                yield return channel7BLevelSensor;
                yield return channel8ALevelSensor;
                yield return channel8BLevelSensor;
            }
        }

        /// <summary>
        /// Overrides the base sequence with each channel's test insert (offset + 0x28). For channel
        /// 4B, at index 7, that is 0x0000ECAE.
        /// </summary>
        public override IEnumerable<TestInsert> TestInserts
        {
            get
            {
                yield return channel1ATestInsert;
                yield return channel1BTestInsert;
                yield return channel2ATestInsert;
                yield return channel2BTestInsert;
                yield return channel3ATestInsert;
                yield return channel3BTestInsert;
                yield return channel4ATestInsert;
                yield return channel4BTestInsert;
                yield return channel5ATestInsert;
                yield return channel5BTestInsert;
                yield return channel6ATestInsert;
                yield return channel6BTestInsert;
                yield return channel7ATestInsert;
                yield return channel7BTestInsert;
                yield return channel8ATestInsert;
                yield return channel8BTestInsert;
            }
        }

        /// <summary>
        /// Overrides the base sequence with each channel's peak meter, the highest value in its
        /// half-block (offset + 0x31). The last element, channel 8B's meter, is 0x0000EE47.
        /// </summary>
        public override IEnumerable<PeakAudiometer> Meters
        {
            get
            {
                yield return channel1AMeter;
                yield return channel1BMeter;
                yield return channel2AMeter;
                yield return channel2BMeter;
                yield return channel3AMeter;
                yield return channel3BMeter;
                yield return channel4AMeter;
                yield return channel4BMeter;
                yield return channel5AMeter;
                yield return channel5BMeter;
                yield return channel6AMeter;
                yield return channel6BMeter;
                yield return channel7AMeter;
                yield return channel7BMeter;
                yield return channel8AMeter;
                yield return channel8BMeter;
            }
        }

        /// <summary>
        /// Band 1 from each of the sixteen channels, not the nine bands of one channel. To collect
        /// all bands of channel i, take element i from EqBands1, EqBands2 … EqBands9 in turn. For
        /// example, i = 2 gives channel2AEqBand1 through channel2AEqBand9.
        /// </summary>
        public IEnumerable<ParametricEQBand> EqBands1
        {
            get
            {
                yield return channel1AEqBand1;
                yield return channel1BEqBand1;
                yield return channel2AEqBand1;
                yield return channel2BEqBand1;
                yield return channel3AEqBand1;
                yield return channel3BEqBand1;
                yield return channel4AEqBand1;
                yield return channel4BEqBand1;
                yield return channel5AEqBand1;
                yield return channel5BEqBand1;
                yield return channel6AEqBand1;
                yield return channel6BEqBand1;
                yield return channel7AEqBand1;
                yield return channel7BEqBand1;
                yield return channel8AEqBand1;
                yield return channel8BEqBand1;
            }
        }
        /// <summary>
        /// Band 2 of every channel. The first element is at 0x0000EB28 + 0xC + 2 = 0x0000EB36 and
        /// the last, channel 8B's, at 0x0000EE16 + 0xE = 0x0000EE24.
        /// </summary>
        public IEnumerable<ParametricEQBand> EqBands2
        {
            get
            {
                yield return channel1AEqBand2;
                yield return channel1BEqBand2;
                yield return channel2AEqBand2;
                yield return channel2BEqBand2;
                yield return channel3AEqBand2;
                yield return channel3BEqBand2;
                yield return channel4AEqBand2;
                yield return channel4BEqBand2;
                yield return channel5AEqBand2;
                yield return channel5BEqBand2;
                yield return channel6AEqBand2;
                yield return channel6BEqBand2;
                yield return channel7AEqBand2;
                yield return channel7BEqBand2;
                yield return channel8AEqBand2;
                yield return channel8BEqBand2;
            }
        }

        /// <summary>
        /// Band 3 of every channel, from 0x0000EB37 for channel 1A to 0x0000EE25 for channel 8B.
        /// </summary>
        public IEnumerable<ParametricEQBand> EqBands3
        {
            get
            {
                yield return channel1AEqBand3;
                yield return channel1BEqBand3;
                yield return channel2AEqBand3;
                yield return channel2BEqBand3;
                yield return channel3AEqBand3;
                yield return channel3BEqBand3;
                yield return channel4AEqBand3;
                yield return channel4BEqBand3;
                yield return channel5AEqBand3;
                yield return channel5BEqBand3;
                yield return channel6AEqBand3;
                yield return channel6BEqBand3;
                yield return channel7AEqBand3;
                yield return channel7BEqBand3;
                yield return channel8AEqBand3;
                yield return channel8BEqBand3;
            }
        }

        /// <summary>
        /// Band 4 of every channel, from 0x0000EB38 to 0x0000EE26. The value rises by 0x32 between
        /// A and B of one card and by 0x64 from card to card.
        /// </summary>
        public IEnumerable<ParametricEQBand> EqBands4
        {
            get
            {
                yield return channel1AEqBand4;
                yield return channel1BEqBand4;
                yield return channel2AEqBand4;
                yield return channel2BEqBand4;
                yield return channel3AEqBand4;
                yield return channel3BEqBand4;
                yield return channel4AEqBand4;
                yield return channel4BEqBand4;
                yield return channel5AEqBand4;
                yield return channel5BEqBand4;
                yield return channel6AEqBand4;
                yield return channel6BEqBand4;
                yield return channel7AEqBand4;
                yield return channel7BEqBand4;
                yield return channel8AEqBand4;
                yield return channel8BEqBand4;
            }
        }

        /// <summary>
        /// Band 5 of every channel, from 0x0000EB39 for channel 1A; channel 1B's is 0x0000EB39 +
        /// 0x32 = 0x0000EB6B.
        /// </summary>
        public IEnumerable<ParametricEQBand> EqBands5
        {
            get
            {
                yield return channel1AEqBand5;
                yield return channel1BEqBand5;
                yield return channel2AEqBand5;
                yield return channel2BEqBand5;
                yield return channel3AEqBand5;
                yield return channel3BEqBand5;
                yield return channel4AEqBand5;
                yield return channel4BEqBand5;
                yield return channel5AEqBand5;
                yield return channel5BEqBand5;
                yield return channel6AEqBand5;
                yield return channel6BEqBand5;
                yield return channel7AEqBand5;
                yield return channel7BEqBand5;
                yield return channel8AEqBand5;
                yield return channel8BEqBand5;
            }
        }

        /// <summary>
        /// Band 6 of every channel, from 0x0000EB3A to 0x0000EE28.
        /// </summary>
        public IEnumerable<ParametricEQBand> EqBands6
        {
            get
            {
                yield return channel1AEqBand6;
                yield return channel1BEqBand6;
                yield return channel2AEqBand6;
                yield return channel2BEqBand6;
                yield return channel3AEqBand6;
                yield return channel3BEqBand6;
                yield return channel4AEqBand6;
                yield return channel4BEqBand6;
                yield return channel5AEqBand6;
                yield return channel5BEqBand6;
                yield return channel6AEqBand6;
                yield return channel6BEqBand6;
                yield return channel7AEqBand6;
                yield return channel7BEqBand6;
                yield return channel8AEqBand6;
                yield return channel8BEqBand6;
            }
        }

        /// <summary>
        /// Band 7 of every channel, from 0x0000EB3B to 0x0000EE29.
        /// </summary>
        public IEnumerable<ParametricEQBand> EqBands7
        {
            get
            {
                yield return channel1AEqBand7;
                yield return channel1BEqBand7;
                yield return channel2AEqBand7;
                yield return channel2BEqBand7;
                yield return channel3AEqBand7;
                yield return channel3BEqBand7;
                yield return channel4AEqBand7;
                yield return channel4BEqBand7;
                yield return channel5AEqBand7;
                yield return channel5BEqBand7;
                yield return channel6AEqBand7;
                yield return channel6BEqBand7;
                yield return channel7AEqBand7;
                yield return channel7BEqBand7;
                yield return channel8AEqBand7;
                yield return channel8BEqBand7;
            }
        }

        /// <summary>
        /// Band 8 of every channel, from 0x0000EB3C to 0x0000EE2A.
        /// </summary>
        public IEnumerable<ParametricEQBand> EqBands8
        {
            get
            {
                yield return channel1AEqBand8;
                yield return channel1BEqBand8;
                yield return channel2AEqBand8;
                yield return channel2BEqBand8;
                yield return channel3AEqBand8;
                yield return channel3BEqBand8;
                yield return channel4AEqBand8;
                yield return channel4BEqBand8;
                yield return channel5AEqBand8;
                yield return channel5BEqBand8;
                yield return channel6AEqBand8;
                yield return channel6BEqBand8;
                yield return channel7AEqBand8;
                yield return channel7BEqBand8;
                yield return channel8AEqBand8;
                yield return channel8BEqBand8;
            }
        }

        /// <summary>
        /// Band 9 of every channel, the last band of each EQ group (offset + 0x15): from 0x0000EB3D
        /// for channel 1A to 0x0000EE2B for channel 8B. A tenth band would need a new EqBands
        /// property as well as new fields and Add calls.
        /// </summary>
        public IEnumerable<ParametricEQBand> EqBands9
        {
            get
            {
                yield return channel1AEqBand9;
                yield return channel1BEqBand9;
                yield return channel2AEqBand9;
                yield return channel2BEqBand9;
                yield return channel3AEqBand9;
                yield return channel3BEqBand9;
                yield return channel4AEqBand9;
                yield return channel4BEqBand9;
                yield return channel5AEqBand9;
                yield return channel5BEqBand9;
                yield return channel6AEqBand9;
                yield return channel6BEqBand9;
                yield return channel7AEqBand9;
                yield return channel7BEqBand9;
                yield return channel8AEqBand9;
                yield return channel8BEqBand9;
            }
        }
        #endregion
    }
}
