/*
 * Describes a zone group under an owning IVacs: a ushort ID, a description, its zone numbers and
 * any remote zone groups.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    using System.Collections.Generic;
    using Evvofen.ObvoRa.Model;
    using Evvofen.GUI.Interfaces;

    public interface IZoneGroup : ISlottable<ushort>, IModelParser<ZoneGroup>
    {
        ushort ID { get; set; }

        IVacs ParentSystem { get; }

        string Description { get; set; }

        /// <summary>
        /// Getter only, so zone numbers are changed through the list itself.
        /// </summary>
        IList<int> ZoneNumbers { get; }

        IList<IRemoteZoneGroup> RemoteZoneGroups { get; }
    }
}
