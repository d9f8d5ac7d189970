/*
 * Declares a language entry with a read-only numeric code, language code and description, and one
 * settable enabled flag.
 */
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface ILanguageEntry : IEvvofenViewModelBase, IModelParser<Evvofen.ObvoRa.Model.LanguageEntry>
    {
        int EVVOFENCode { get; }
        string LangCode { get; }
        string LangDescription { get; }

        bool PDRPEnabled { get; set; }
    }
}
