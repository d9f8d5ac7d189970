/*
 * Describes one audio feed on a source device. It covers the input level, microphone number,
 * description, feed type, phantom power choice and background-music index, and it carries its own
 * equalizer and sound-masking equalizer.
 */
using System.ComponentModel;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface IAudioSource : IEvvofenViewModelBase, IModelParser<AudioFeed>, ILevelOwner
    {
        ILevel InputLevel { get; set; }

        int? MicNumber { get; set; }

        string Description { get; set; }

        string LocalDisplayString { get; }

        IAudioSourceDevice SourceDevice { get; }

        bool IsEnabled { get; }

        bool? EnablePhantomPower { get; set; }

        int DeviceIndex { get; }

        AudioFeedType FeedType { get; set; }

        bool IsExternalBgm { get; }

        /// <summary>
        /// Clone takes as an argument the device the copy is made for.
        /// </summary>
        IAudioSource Clone(IAudioSourceDevice device);

        IEQObject EQ { get; }

        ISoundMaskEQObject SoundMaskingEQ { get; }

        int? BgmIndex { get; }
    }
}
