/*
 * Numbered zone that can be enabled or disabled and points at its device and channel.
 * OutputChannel.Zone can point back at the zone, so object graphs can form a loop.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Zone
    {
        #region Public Properties

        public int Number { get; set; }

        public string Description { get; set; }

        public bool Enabled { get; set; }

        public Device Device { get; set; }

        public Channel Channel { get; set; }

        #endregion
    }
}
