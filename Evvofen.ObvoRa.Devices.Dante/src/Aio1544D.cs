/*
 * Defines a Dante device class that adds two prefix constants to the generic device, and nothing
 * else.
 */
namespace Evvofen.ObvoRa.Devices.Dante
{
    public class Aio1544D : Generic.GenericDanteDevice
    {
        public const string DantePrefix = "IEDAIO-D";
        public const string DantePrefixAlternate = "IEDAIO44";
        /// <summary>
        /// Passes both arguments unchanged to the base constructor and adds no state of its own.
        /// </summary>
        public Aio1544D(string danteServicePath, string danteName) : base(danteServicePath, danteName) { }
    }
}
