/*
 * Models one classroom device and builds its channel layout. The constructor creates three
 * microphone-type inputs, four aux inputs, one background-music input, one output, four Cobranet
 * receivers and two transmitters. Each input is an SrmInput tied to this device and an Input
 * value. Number-based lookups search these lists, and the explicit interface members expose the
 * same lists through each IInputDevice view.
 */
namespace Evvofen.ObvoRa.Devices.Intercoms
{
    using System.Collections.Generic;
    using System.Linq;

    using Evvofen.ObvoRa.Devices.Abstract;
    using Evvofen.ObvoRa.Devices.Configuration;
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
    using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
    using Evvofen.ObvoRa.Devices.Generic;
    using Evvofen.Garrinor.Messages.Objects.NodeMonitor;

    public class Srm : ClassroomDevice<SrmMib>, IHasAudioOutputs<SrmOutput>, IInputDevice<IAuxInputChannel>, IInputDevice<IMicInputChannel>, IInputDevice<IBgmSourceChannel<CobranetAudioSource>>
    {
        #region Public Enums

        /// <summary>
        /// The constructor splits these values across three lists: Intercom, MicA and MicB go to
        /// MicInputs, Bgm to BgmInputs, and Aux1 to Aux4 to AuxInputs.
        /// </summary>
        public enum Input
        {
            Intercom,

            MicA,

            MicB,

            Bgm,

            Aux1,

            Aux2,

            Aux3,

            Aux4,
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Only SrmInput entries are searched. The first match wins, and null comes back when no
        /// input has that number.
        /// </summary>
        public IMicInputChannel GetInput(int inputNumber) => MicInputs.OfType<SrmInput>().FirstOrDefault(i => i.InputNumber == inputNumber);

        public IEnumerable<IAuxInputChannel> AuxInputs { get; }

        public IEnumerable<IBgmSourceChannel<CobranetAudioSource>> BgmInputs { get; }

        public IEnumerable<SrmOutput> Channels { get; }

        public override CobranetModule CobranetModule { get; } = CobranetModule.CM2;

        public IEnumerable<IMicInputChannel> MicInputs { get; }

        public override SystemTypes SystemTypeID => SystemTypes.Srm;
        #endregion

        #region Explicit Interface Properties

        IEnumerable<IAuxInputChannel> IInputDevice<IAuxInputChannel>.Inputs => AuxInputs;

        IEnumerable<IBgmSourceChannel<CobranetAudioSource>> IInputDevice<IBgmSourceChannel<CobranetAudioSource>>.Inputs => BgmInputs;

        /// <summary>
        /// channelNumber is 1-based and is shifted to a 0-based index. Only one output exists, so 1
        /// is the only valid number; any other value makes ElementAt throw.
        /// </summary>
        SrmOutput IHasOutputs<SrmOutput>.this[int channelNumber] => Channels.ElementAt(channelNumber - 1);

        IMicInputChannel IInputDevice<IMicInputChannel>.this[int inputNumber] => MicInputs.FirstOrDefault(a => a.InputNumber == inputNumber);

        /// <summary>
        /// This is the indexer reached through a plain Srm reference, so srm[n] searches the BGM
        /// input rather than the microphone or aux inputs. It returns null when nothing matches.
        /// </summary>
        public IBgmSourceChannel<CobranetAudioSource> this[int inputNumber] => BgmInputs.FirstOrDefault(a => a.InputNumber == inputNumber);

        IAuxInputChannel IInputDevice<IAuxInputChannel>.this[int inputNumber] => AuxInputs.FirstOrDefault(a => a.InputNumber == inputNumber);

        IEnumerable<IMicInputChannel> IInputDevice<IMicInputChannel>.Inputs => MicInputs;

        #endregion

        #region Constructors and Destructors

        public Srm()
        {
            // These lists are filled once here; the get-only properties keep the same instances
            // afterwards.
            MicInputs = new List<IMicInputChannel>(new SrmInput[] { new SrmInput(this, Input.Intercom), new SrmInput(this, Input.MicA), new SrmInput(this, Input.MicB) });
            AuxInputs = new List<IAuxInputChannel>(new SrmInput[] { new SrmInput(this, Input.Aux1), new SrmInput(this, Input.Aux2), new SrmInput(this, Input.Aux3), new SrmInput(this, Input.Aux4) });
            BgmInputs = new List<IBgmSourceChannel<CobranetAudioSource>>() { new SrmInput(this, Input.Bgm) };
            Channels = new List<SrmOutput> { new SrmOutput(this) };
            receivers = new List<ClassroomCobranetReceiver<SrmMib>>();
            // Receivers are numbered 1 to 4 (n + 1). The cast exposes Add on the List assigned
            // just above.
            for (var n = 0; n < 4; n++)
            {
                ((List<ClassroomCobranetReceiver<SrmMib>>)receivers).Add(new ClassroomCobranetReceiver<SrmMib>(this, n + 1));
            }
            // Only transmitter 1 gets an explicit ConnectionID and InputNumber; transmitter 2
            // keeps its defaults.
            transmitters = new List<ClassroomCobranetTransmitter<SrmMib>>
                               {
                                   new ClassroomCobranetTransmitter<SrmMib>(this, 1)
                                       {
                                           ConnectionID = 0xfffd,
                                           InputNumber = 4
                                       },
                                   new ClassroomCobranetTransmitter<SrmMib>(this, 2)
                               };
        }

        #endregion
    }
}
