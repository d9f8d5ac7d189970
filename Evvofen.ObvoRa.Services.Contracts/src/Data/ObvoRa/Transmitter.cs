/*
 * Numbered transmitter with a bundle number, a TransmitterTypes kind and a channel count; Receiver
 * has the same shape with a channel number instead.
 */
using System;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Transmitter
    {
        #region Public Properties

        public int Number { get; set; }

        public int CobranetBundle { get; set; }

        public TransmitterTypes Type { get; set; }

        public int ChannelCount { get; set; }

        #endregion
    }
}
