/*
 * Extends the module contract with a settable receiver count and a read-only flag for whether
 * receivers can be edited.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface IDanteReceiverOwner : IDanteModule, IEvvofenViewModelBase, IModelParser<SubUnit>, ICloneable<IDanteModule>
    {
        /// <summary>
        /// This has the same type as IDanteModule.DanteReceivers, so one public property in an
        /// implementing class satisfies both.
        /// </summary>
        IList<IDanteReceiver> DanteReceivers { get; set; }

        int ReceiverCount { get; set; }

        bool CanEditReceivers { get; }
    }
}
