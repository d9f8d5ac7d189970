/*
 * Declares a text-to-speech voice and its owner, which lists the voices and the available
 * languages. Each voice links back to its owner and holds its language as both a code string and
 * an ILanguageEntry. It sets a sample rate and a bit rate, whose available choices are given as
 * read-only sequences.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface ITtsVoiceOwner : IEvvofenViewModelBase
    {
        IList<ITtsVoice> TtsVoices { get; }
        IEnumerable<ILanguageEntry> Languages { get; }
    }

    public interface ITtsVoice : IEvvofenViewModelBase, IModelParser<Model.TtsVoice>, ICloneable<ITtsVoice>
    {
        ITtsVoiceOwner Owner { get; }
        string Name { get; set; }
        string LanguageCode { get; set; }
        ILanguageEntry Language { get; set; }
        Genders? Gender { get; set; }
        int? Speed { get; set; }
        int? Volume { get; set; }
        int SampleRate { get; set; }
        IEnumerable<int> AvailableSampleRates { get; }
        int BitRate { get; set; }
        IEnumerable<int> AvailableBitRates { get; }
    }
}
