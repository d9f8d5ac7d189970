/*
 * Declares a cloneable bus entry and its owner's list of entries. The input or output number is
 * read-only, and the bus number is nullable, so it can be left empty.
 */
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface IAudioBusEntryOwner
    {
        System.Collections.Generic.IList<IAudioBusEntry> BusEntries { get; }
    }

    public interface IAudioBusEntry : IModelParser<Model.AudioBusEntry>, ICloneable<IAudioBusEntry>
    {
        IAudioBusEntryOwner Owner { get; }
        string Description { get; set; }
        uint InputOutputNumber { get; }
        uint? BusNumber { get; set; }
    }
}
