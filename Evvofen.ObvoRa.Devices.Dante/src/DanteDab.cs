/*
 * A device type that takes all behaviour from GenericDanteDevice and adds only a public prefix
 * constant.
 */
using System.Net.Http;

using Flurl;
using Flurl.Http;

using Evvofen.ObvoRa.Devices.Dante.Generic;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.Types;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.Messages;

namespace Evvofen.ObvoRa.Devices.Dante
{
    public class DanteDab : GenericDanteDevice
    {
        public const string DantePrefix = "DABDD16";

        /// <summary>
        /// Both strings go unchanged to the base constructor; this class keeps no state of its own.
        /// </summary>
        public DanteDab(string danteServicePath, string danteName) : base(danteServicePath, danteName) { }
    }
}
