/*
 * Extends the module contract for the transmit side. It adds a link to the parent system, a
 * settable transmitter count and a flag for whether transmitters can be edited.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface IDanteTransmitterOwner : IDanteModule, IEvvofenViewModelBase, IModelParser<SubUnit>, ICloneable<IDanteModule>
    {
        IVacs ParentSystem { get; }
        /// <summary>
        /// This has the same signature as IDanteModule.DanteTransmitters, so one implementing
        /// property covers both.
        /// </summary>
        IList<IDanteTransmitter> DanteTransmitters { get; set; }
        int TransmitterCount { get; set; }

        bool CanEditTransmitters { get; }
    }
}
