/*
 * Describes the device's DSP configuration as plain data-contract classes, one per module kind,
 * that a serializer maps to and from JSON. Dsp is the root and holds a list for each module kind.
 * CrossMux nests Mux entries and Mixer nests GainModule entries, so the same shapes appear at more
 * than one level. Nullable members let an absent value stay distinct from zero, and the Key
 * attribute marks each class's identifier. Compressor and Limiter use int identifiers while the
 * rest use strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model.Dsp
{
    /// <summary>
    /// Only members marked DataMember take part in data-contract serialization. Here that is every
    /// property.
    /// </summary>
    [DataContract]
    public class Compressor
    {
        [DataMember] public int? Attack { get; set; }

        [DataMember] public int? Bypass { get; set; }

        [DataMember] public int? Decay { get; set; }

        [DataMember] public int? Hold { get; set; }

        /// <summary>
        /// An int Key cannot be null, so an unset Id serializes as 0 rather than being left out.
        /// </summary>
        [DataMember, Key] public int Id { get; set; }

        [DataMember] public string Name { get; set; }

        [DataMember] public double? Ratio { get; set; }

        [DataMember] public int? Release { get; set; }

        [DataMember] public int? RmsTc { get; set; }

        [DataMember] public int? SoftKnee { get; set; }

        [DataMember] public int? Threshold { get; set; }
    }

    /// <summary>
    /// Rows and Cols give the grid size. Each Mux picks one selection, which is the shape of the id
    /// and selection pairs DynamicRouter.PushAsync posts to a crossmux's muxes.
    /// </summary>
    [DataContract]
    public class CrossMux
    {
        [DataMember] public int? Cols { get; set; }

        [DataMember, Key] public string Id { get; set; }

        [DataMember] public List<Mux> Muxes { get; set; }

        [DataMember] public string Name { get; set; }

        [DataMember] public int? Rows { get; set; }
    }

    [DataContract]
    public class DcInput
    {
        [DataMember] public double? DcValue { get; set; }

        [DataMember, Key] public string Id { get; set; }

        [DataMember] public string Name { get; set; }
    }

    [DataContract]
    public class DelayModule
    {
        [DataMember] public int? Bypass { get; set; }

        [DataMember] public int? Delay { get; set; }

        [DataMember, Key] public string Id { get; set; }

        [DataMember] public int? MaxDelay { get; set; }

        [DataMember] public string Name { get; set; }
    }

    /// <summary>
    /// Each list stays null when its module kind was not present in the data read, so readers must
    /// check before iterating.
    /// </summary>
    [DataContract]
    public class Dsp
    {
        [DataMember] public List<Compressor> Compressors { get; set; }

        [DataMember] public List<CrossMux> Crossmuxes { get; set; }

        [DataMember] public List<DcInput> Dcinputs { get; set; }

        [DataMember] public List<DelayModule> Delays { get; set; }

        [DataMember] public List<Filter> Filters { get; set; }

        [DataMember] public List<GainModule> Gains { get; set; }

        [DataMember, Key] public string Id { get; set; }

        [DataMember] public List<Limiter> Limiters { get; set; }

        [DataMember] public List<Meter> Meters { get; set; }

        [DataMember] public List<Mixer> Mixers { get; set; }

        [DataMember] public List<Mute> Mutes { get; set; }

        [DataMember] public List<Selector> Selectors { get; set; }
    }

    /// <summary>
    /// EmitDefaultValue = false makes a serializer skip members that hold null. A Filter with only
    /// Frequency set is written with just that value plus Name.
    /// </summary>
    [DataContract]
    public class Filter
    {
        [DataMember(EmitDefaultValue = false)] public double? Bandwidth { get; set; }

        [DataMember(EmitDefaultValue = false)] public int? Bypass { get; set; }

        [DataMember(EmitDefaultValue = false)] public double? Frequency { get; set; }

        [DataMember(EmitDefaultValue = false)] public double? GainDB { get; set; }

        [DataMember(EmitDefaultValue = false), Key] public string Id { get; set; }

        [DataMember(EmitDefaultValue = false)] public string Type { get; set; }

        /// <summary>
        /// Name carries no EmitDefaultValue setting, so it is always written, even as null.
        /// </summary>
        [DataMember] public string Name { get; set; }

        [DataMember(EmitDefaultValue = false)] public double? Q { get; set; }
    }

    /// <summary>
    /// GainModule serves both as a top-level Dsp entry and as a cell inside Mixer.Gains.
    /// </summary>
    [DataContract]
    public class GainModule
    {
        [DataMember] public double? Gain { get; set; }

        [DataMember, Key] public string Id { get; set; }

        /// <summary>
        /// MuteOnOff is an int? rather than a bool, so it keeps whatever integer the data holds,
        /// and null means absent.
        /// </summary>
        [DataMember] public int? MuteOnOff { get; set; }

        [DataMember] public string Name { get; set; }

        [DataMember] public double? Slew { get; set; }
    }

    /// <summary>
    /// Limiter shares Decay, RmsTc and Threshold with Compressor but keeps an int Key.
    /// </summary>
    [DataContract]
    public class Limiter
    {
        [DataMember] public int? Decay { get; set; }

        [DataMember, Key] public int Id { get; set; }

        [DataMember] public string Name { get; set; }

        [DataMember] public int? RmsTc { get; set; }

        [DataMember] public int? Threshold { get; set; }
    }

    [DataContract]
    public class Meter
    {
        [DataMember, Key] public string Id { get; set; }

        [DataMember] public string Name { get; set; }

        [DataMember] public int? UpdateRate { get; set; }

        [DataMember] public double? Value { get; set; }
    }

    /// <summary>
    /// Like CrossMux, Rows and Cols size the grid, and Gains holds the per-cell gain modules.
    /// </summary>
    [DataContract]
    public class Mixer
    {
        [DataMember] public int? Cols { get; set; }

        [DataMember] public List<GainModule> Gains { get; set; }

        [DataMember, Key] public string Id { get; set; }

        [DataMember] public string Name { get; set; }

        [DataMember] public int? Rows { get; set; }
    }

    [DataContract]
    public class Mute
    {
        [DataMember, Key] public string Id { get; set; }

        [DataMember] public string Name { get; set; }

        [DataMember] public int? Onoff { get; set; }

        [DataMember] public double? Slew { get; set; }
    }

    /// <summary>
    /// Selection is the numeric choice and Selectionname the matching label. Both are nullable so
    /// either can be missing.
    /// </summary>
    [DataContract]
    public class Mux
    {
        [DataMember, Key] public string Id { get; set; }

        [DataMember] public string Name { get; set; }

        [DataMember] public int? Selection { get; set; }

        [DataMember] public string Selectionname { get; set; }
    }

    /// <summary>
    /// Selector has the same members as Mux but stands alone in Dsp.Selectors rather than inside a
    /// CrossMux.
    /// </summary>
    [DataContract]
    public class Selector
    {
        [DataMember, Key] public string Id { get; set; }

        [DataMember] public string Name { get; set; }

        [DataMember] public int? Selection { get; set; }

        [DataMember] public string Selectionname { get; set; }
    }
}
