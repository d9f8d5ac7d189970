/*
 * Device with a list of audio output channels and one input device; it has the same shape as
 * Outbox.
 */
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class DNA : Device
    {
        #region Public Properties

        public List<AudioOutputChannel> OutputChannels { get; set; }

        public Device InputDevice { get; set; }

        #endregion
    }
}
