/*
 * A GenericDanteDevice subtype with two public prefix constants; its constructor passes both
 * strings unchanged to the base.
 */
using Evvofen.ObvoRa.Devices.Dante.Generic;

namespace Evvofen.ObvoRa.Devices.Dante
{
    public class IpUsbD: GenericDanteDevice
    {
        public const string DantePrefix = "IPUSBD8";
        public const string Dante16ChannelPrefix = "IPUSBD16";
        public IpUsbD(string danteServicePath, string danteName) : base(danteServicePath, danteName) { }
    }
}
