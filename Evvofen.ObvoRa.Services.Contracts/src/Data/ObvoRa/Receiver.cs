/*
 * Numbered receiver with a bundle number, a TransmitterTypes kind and a single channel number,
 * where Transmitter keeps a channel count instead.
 */
using System;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Receiver
    {
        #region Public Properties

        public int Number { get; set; }

        public int CobranetBundle { get; set; }

        public TransmitterTypes Type { get; set; }

        public int ChannelNumber { get; set; }

        #endregion
    }
}
