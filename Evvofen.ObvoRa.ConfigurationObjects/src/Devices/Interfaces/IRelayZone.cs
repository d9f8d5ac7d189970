/*
 * Extends IZone for relays with an optional relay type and a polarity flag. Fault triggers appear
 * as a settable key list, a read-only description list and a summary string.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision.Interfaces;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface IRelayZone : IZone
    {
        RelayTypes? ActivationType { get; set; }
        bool IsReversedPolarity { get; set; }
        string TriggerString { get; }
        IList<IFaultTriggerKey> TriggerKeys { get; set; }
        IEnumerable<IFaultDescription> Triggers { get; }
    }
}
