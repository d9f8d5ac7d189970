/*
 * Device with a frame number, an input device and lists of input and output channels; T9160
 * extends it with amplifiers.
 */
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class T9116Zop : Device
    {
        #region Public Properties

        public int FrameNumber { get; set; }

        public Device InputDevice { get; set; }

        public List<InputChannel> InputChannels { get; set; }

        public List<AudioOutputChannel> OutputChannels { get; set; }

        #endregion
    }
}
