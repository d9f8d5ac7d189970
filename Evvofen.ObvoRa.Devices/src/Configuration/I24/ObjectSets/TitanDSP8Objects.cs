/*
 * Builds a fixed set of device objects for a unit with sixteen receivers, four transmitters and
 * eight channels. Each object gets a literal handle, is registered in the inherited Objects
 * collection under its Handle, and is exposed in groups through overridden enumeration properties.
 * Field initializers run before the constructor body, so every registration sees an instance that
 * already exists. The per-channel properties each yield channels 1 to 8 in order, so the same
 * position in PageBusInputs, MixerOutputs, BgmInputs, TestInserts and Meters refers to the same
 * channel.
 */
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.ObjectSets
{
    /// <summary>
    /// Fills in the Objects collection and the overridable group properties it inherits from
    /// TitanZoneOwnerObjects with this device's own objects.
    /// </summary>
    public class TitanDSP8Objects : TitanZoneOwnerObjects
    {
        /// <summary>
        /// The sixteen receivers take consecutive handles: receiver n has 0xEA92 + n. For example,
        /// receiver1 is 0xEA92 + 1 = 0xEA93 and receiver16 is 0xEA92 + 0x10 = 0xEAA2.
        /// </summary>
        readonly Receiver receiver1 = new Receiver(0xEA93);
        readonly Receiver receiver2 = new Receiver(0xEA94);
        readonly Receiver receiver3 = new Receiver(0xEA95);
        readonly Receiver receiver4 = new Receiver(0xEA96);
        readonly Receiver receiver5 = new Receiver(0xEA97);
        readonly Receiver receiver6 = new Receiver(0xEA98);
        readonly Receiver receiver7 = new Receiver(0xEA99);
        readonly Receiver receiver8 = new Receiver(0xEA9A);
        readonly Receiver receiver9 = new Receiver(0xEA9B);
        readonly Receiver receiver10 = new Receiver(0xEA9C);
        readonly Receiver receiver11 = new Receiver(0xEA9D);
        readonly Receiver receiver12 = new Receiver(0xEA9E);
        readonly Receiver receiver13 = new Receiver(0xEA9F);
        readonly Receiver receiver14 = new Receiver(0xEAA0);
        readonly Receiver receiver15 = new Receiver(0xEAA1);
        readonly Receiver receiver16 = new Receiver(0xEAA2);

        /// <summary>
        /// Yields receivers 1 to 16 in numbering order. Each new enumeration starts again at
        /// receiver1 and returns the same field instances rather than new ones.
        /// </summary>
        public override IEnumerable<Receiver> Receivers
        {
            get
            {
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
        /// Transmitter handles continue directly after the last receiver, 0xEAA2 + 1 = 0xEAA3
        /// through 0xEAA6. Any further receiver therefore cannot take 0xEAA3 without duplicating
        /// transmitter1's handle.
        /// </summary>
        readonly Transmitter transmitter1 = new Transmitter(0xEAA3);
        readonly Transmitter transmitter2 = new Transmitter(0xEAA4);
        readonly Transmitter transmitter3 = new Transmitter(0xEAA5);
        readonly Transmitter transmitter4 = new Transmitter(0xEAA6);

        /// <summary>
        /// Yields the four transmitters in order 1 to 4, always the same instances.
        /// </summary>
        public override IEnumerable<Transmitter> Transmitters
        {
            get
            {
                yield return transmitter1;
                yield return transmitter2;
                yield return transmitter3;
                yield return transmitter4;
            }
        }

        /// <summary>
        /// Every channel places its objects at fixed offsets from its first handle: page-bus input
        /// +0, mixer output +1, local-room input +2, remote-room input +3, test insert +8 and meter
        /// +0x11. For channel 1 the base is 0xEB8E, which gives test insert 0xEB8E + 8 = 0xEB96 and
        /// meter 0xEB8E + 0x11 = 0xEB9F.
        /// </summary>
        readonly DuckableObjectInput channel1PageBusInput = new DuckableObjectInput(0xEB8E);
        readonly OutputGainControl channel1MixerOutput = new OutputGainControl(0xEB8F);
        readonly DuckableObjectInput channel1LocalRoomInput = new DuckableObjectInput(0xEB90);
        readonly DuckableObjectInput channel1RemoteRoomInput = new DuckableObjectInput(0xEB91);
        readonly TestInsert channel1TestInsert = new TestInsert(0xEB96);
        readonly PeakAudiometer channel1Meter = new PeakAudiometer(0xEB9F);

        /// <summary>
        /// Channel bases step by 0x14: 0xEB8E + 0x14 = 0xEBA2 for channel 2, then 0xEBB6, 0xEBCA,
        /// 0xEBDE, 0xEBF2 and 0xEC06, up to 0xEC1A for channel 8. The same offsets therefore hold
        /// for every channel, and no two channels' ranges overlap.
        /// </summary>
        readonly DuckableObjectInput channel2PageBusInput = new DuckableObjectInput(0xEBA2);
        readonly OutputGainControl channel2MixerOutput = new OutputGainControl(0xEBA3);
        readonly DuckableObjectInput channel2LocalRoomInput = new DuckableObjectInput(0xEBA4);
        readonly DuckableObjectInput channel2RemoteRoomInput = new DuckableObjectInput(0xEBA5);
        readonly TestInsert channel2TestInsert = new TestInsert(0xEBAA);
        readonly PeakAudiometer channel2Meter = new PeakAudiometer(0xEBB3);

        readonly DuckableObjectInput channel3PageBusInput = new DuckableObjectInput(0xEBB6);
        readonly OutputGainControl channel3MixerOutput = new OutputGainControl(0xEBB7);
        readonly DuckableObjectInput channel3LocalRoomInput = new DuckableObjectInput(0xEBB8);
        readonly DuckableObjectInput channel3RemoteRoomInput = new DuckableObjectInput(0xEBB9);
        readonly TestInsert channel3TestInsert = new TestInsert(0xEBBE);
        readonly PeakAudiometer channel3Meter = new PeakAudiometer(0xEBC7);

        readonly DuckableObjectInput channel4PageBusInput = new DuckableObjectInput(0xEBCA);
        readonly OutputGainControl channel4MixerOutput = new OutputGainControl(0xEBCB);
        readonly DuckableObjectInput channel4LocalRoomInput = new DuckableObjectInput(0xEBCC);
        readonly DuckableObjectInput channel4RemoteRoomInput = new DuckableObjectInput(0xEBCD);
        readonly TestInsert channel4TestInsert = new TestInsert(0xEBD2);
        readonly PeakAudiometer channel4Meter = new PeakAudiometer(0xEBDB);

        readonly DuckableObjectInput channel5PageBusInput = new DuckableObjectInput(0xEBDE);
        readonly OutputGainControl channel5MixerOutput = new OutputGainControl(0xEBDF);
        readonly DuckableObjectInput channel5LocalRoomInput = new DuckableObjectInput(0xEBE0);
        readonly DuckableObjectInput channel5RemoteRoomInput = new DuckableObjectInput(0xEBE1);
        readonly TestInsert channel5TestInsert = new TestInsert(0xEBE6);
        readonly PeakAudiometer channel5Meter = new PeakAudiometer(0xEBEF);

        readonly DuckableObjectInput channel6PageBusInput = new DuckableObjectInput(0xEBF2);
        readonly OutputGainControl channel6MixerOutput = new OutputGainControl(0xEBF3);
        readonly DuckableObjectInput channel6LocalRoomInput = new DuckableObjectInput(0xEBF4);
        readonly DuckableObjectInput channel6RemoteRoomInput = new DuckableObjectInput(0xEBF5);
        readonly TestInsert channel6TestInsert = new TestInsert(0xEBFA);
        readonly PeakAudiometer channel6Meter = new PeakAudiometer(0xEC03);

        readonly DuckableObjectInput channel7PageBusInput = new DuckableObjectInput(0xEC06);
        readonly OutputGainControl channel7MixerOutput = new OutputGainControl(0xEC07);
        readonly DuckableObjectInput channel7LocalRoomInput = new DuckableObjectInput(0xEC08);
        readonly DuckableObjectInput channel7RemoteRoomInput = new DuckableObjectInput(0xEC09);
        readonly TestInsert channel7TestInsert = new TestInsert(0xEC0E);
        readonly PeakAudiometer channel7Meter = new PeakAudiometer(0xEC17);

        /// <summary>
        /// Channel 8 ends with its meter at 0xEC1A + 0x11 = 0xEC2B, the highest handle in this set.
        /// </summary>
        readonly DuckableObjectInput channel8PageBusInput = new DuckableObjectInput(0xEC1A);
        readonly OutputGainControl channel8MixerOutput = new OutputGainControl(0xEC1B);
        readonly DuckableObjectInput channel8LocalRoomInput = new DuckableObjectInput(0xEC1C);
        readonly DuckableObjectInput channel8RemoteRoomInput = new DuckableObjectInput(0xEC1D);
        readonly TestInsert channel8TestInsert = new TestInsert(0xEC22);
        readonly PeakAudiometer channel8Meter = new PeakAudiometer(0xEC2B);

        /// <summary>
        /// Registers all 68 objects (16 receivers, 4 transmitters and 6 per channel for 8 channels)
        /// under their Handle keys. The handles given here are all distinct. A new object needs a
        /// handle not used elsewhere in the set and its own Add call, or it will be missing from
        /// Objects even when an enumeration property yields it.
        /// </summary>
        public TitanDSP8Objects()
        {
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
            // The transmitters are registered after all sixteen receivers, in the same order as
            // their fields.
            Objects.Add(transmitter1.Handle, transmitter1);
            Objects.Add(transmitter2.Handle, transmitter2);
            Objects.Add(transmitter3.Handle, transmitter3);
            Objects.Add(transmitter4.Handle, transmitter4);
            // Channel objects are registered one channel at a time, in the same per-channel order
            // as their field declarations.
            Objects.Add(channel1PageBusInput.Handle, channel1PageBusInput);
            Objects.Add(channel1MixerOutput.Handle, channel1MixerOutput);
            Objects.Add(channel1LocalRoomInput.Handle, channel1LocalRoomInput);
            Objects.Add(channel1RemoteRoomInput.Handle, channel1RemoteRoomInput);
            Objects.Add(channel1TestInsert.Handle, channel1TestInsert);
            Objects.Add(channel1Meter.Handle, channel1Meter);
            Objects.Add(channel2PageBusInput.Handle, channel2PageBusInput);
            Objects.Add(channel2MixerOutput.Handle, channel2MixerOutput);
            Objects.Add(channel2LocalRoomInput.Handle, channel2LocalRoomInput);
            Objects.Add(channel2RemoteRoomInput.Handle, channel2RemoteRoomInput);
            Objects.Add(channel2TestInsert.Handle, channel2TestInsert);
            Objects.Add(channel2Meter.Handle, channel2Meter);
            Objects.Add(channel3PageBusInput.Handle, channel3PageBusInput);
            Objects.Add(channel3MixerOutput.Handle, channel3MixerOutput);
            Objects.Add(channel3LocalRoomInput.Handle, channel3LocalRoomInput);
            Objects.Add(channel3RemoteRoomInput.Handle, channel3RemoteRoomInput);
            Objects.Add(channel3TestInsert.Handle, channel3TestInsert);
            Objects.Add(channel3Meter.Handle, channel3Meter);
            Objects.Add(channel4PageBusInput.Handle, channel4PageBusInput);
            Objects.Add(channel4MixerOutput.Handle, channel4MixerOutput);
            Objects.Add(channel4LocalRoomInput.Handle, channel4LocalRoomInput);
            Objects.Add(channel4RemoteRoomInput.Handle, channel4RemoteRoomInput);
            Objects.Add(channel4TestInsert.Handle, channel4TestInsert);
            Objects.Add(channel4Meter.Handle, channel4Meter);
            Objects.Add(channel5PageBusInput.Handle, channel5PageBusInput);
            Objects.Add(channel5MixerOutput.Handle, channel5MixerOutput);
            Objects.Add(channel5LocalRoomInput.Handle, channel5LocalRoomInput);
            Objects.Add(channel5RemoteRoomInput.Handle, channel5RemoteRoomInput);
            Objects.Add(channel5TestInsert.Handle, channel5TestInsert);
            Objects.Add(channel5Meter.Handle, channel5Meter);
            Objects.Add(channel6PageBusInput.Handle, channel6PageBusInput);
            Objects.Add(channel6MixerOutput.Handle, channel6MixerOutput);
            Objects.Add(channel6LocalRoomInput.Handle, channel6LocalRoomInput);
            Objects.Add(channel6RemoteRoomInput.Handle, channel6RemoteRoomInput);
            Objects.Add(channel6TestInsert.Handle, channel6TestInsert);
            Objects.Add(channel6Meter.Handle, channel6Meter);
            Objects.Add(channel7PageBusInput.Handle, channel7PageBusInput);
            Objects.Add(channel7MixerOutput.Handle, channel7MixerOutput);
            Objects.Add(channel7LocalRoomInput.Handle, channel7LocalRoomInput);
            Objects.Add(channel7RemoteRoomInput.Handle, channel7RemoteRoomInput);
            Objects.Add(channel7TestInsert.Handle, channel7TestInsert);
            Objects.Add(channel7Meter.Handle, channel7Meter);
            // The last channel's block mirrors the others, so Objects ends up holding every handle
            // from 0xEB8E to 0xEC2B that the channel fields declare.
            Objects.Add(channel8PageBusInput.Handle, channel8PageBusInput);
            Objects.Add(channel8MixerOutput.Handle, channel8MixerOutput);
            Objects.Add(channel8LocalRoomInput.Handle, channel8LocalRoomInput);
            Objects.Add(channel8RemoteRoomInput.Handle, channel8RemoteRoomInput);
            Objects.Add(channel8TestInsert.Handle, channel8TestInsert);
            Objects.Add(channel8Meter.Handle, channel8Meter);
        }

        /// <summary>
        /// Yields the page-bus input of each channel, channel 1 first; the order lines up with the
        /// other per-channel properties.
        /// </summary>
        public override IEnumerable<DuckableObjectInput> PageBusInputs
        {
            get
            {
                yield return channel1PageBusInput;
                yield return channel2PageBusInput;
                yield return channel3PageBusInput;
                yield return channel4PageBusInput;
                yield return channel5PageBusInput;
                yield return channel6PageBusInput;
                yield return channel7PageBusInput;
                yield return channel8PageBusInput;
            }
        }

        /// <summary>
        /// Yields each channel's mixer output gain control in channel order 1 to 8, at base + 1 for
        /// each channel.
        /// </summary>
        public override IEnumerable<OutputGainControl> MixerOutputs
        {
            get
            {
                yield return channel1MixerOutput;
                yield return channel2MixerOutput;
                yield return channel3MixerOutput;
                yield return channel4MixerOutput;
                yield return channel5MixerOutput;
                yield return channel6MixerOutput;
                yield return channel7MixerOutput;
                yield return channel8MixerOutput;
            }
        }

        /// <summary>
        /// Yields the local-room input of channels 1 to 8 as the BGM inputs, each at base + 2 of
        /// its channel.
        /// </summary>
        public override IEnumerable<DuckableObjectInput> BgmInputs
        {
            get
            {
                yield return channel1LocalRoomInput;
                yield return channel2LocalRoomInput;
                yield return channel3LocalRoomInput;
                yield return channel4LocalRoomInput;
                yield return channel5LocalRoomInput;
                yield return channel6LocalRoomInput;
                yield return channel7LocalRoomInput;
                yield return channel8LocalRoomInput;
            }
        }

        /// <summary>
        /// Yields the test insert of channels 1 to 8, each at base + 8 of its channel.
        /// </summary>
        public override IEnumerable<TestInsert> TestInserts
        {
            get
            {
                yield return channel1TestInsert;
                yield return channel2TestInsert;
                yield return channel3TestInsert;
                yield return channel4TestInsert;
                yield return channel5TestInsert;
                yield return channel6TestInsert;
                yield return channel7TestInsert;
                yield return channel8TestInsert;
            }
        }

        /// <summary>
        /// Yields the peak meter of channels 1 to 8, each at base + 0x11. The iterator runs again
        /// on every enumeration and returns the same instances each time.
        /// </summary>
        public override IEnumerable<PeakAudiometer> Meters
        {
            get
            {
                yield return channel1Meter;
                yield return channel2Meter;
                yield return channel3Meter;
                yield return channel4Meter;
                yield return channel5Meter;
                yield return channel6Meter;
                yield return channel7Meter;
                yield return channel8Meter;
            }
        }
    }
}
