/*
 * Declares an announcement class tied to its model. Its ID is a byte, so it ranges from 0 to 255.
 * Fourteen settings are nullable ints or bools, so an unset value can be told apart from zero or
 * false. The strobe color uses the WPF Color type.
 */
using System.ComponentModel;
using System.Windows.Media;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface IAnnouncementClass : IModelParser<Model.AnnouncementClass>, IEvvofenViewModelBase
    {
        IVacs ParentSystem { get; set; }

        byte ID { get; set; }

        string Description { get; set; }

        int? GainAdj { get; set; }

        int? Priority { get; set; }

        int? ReadyTime { get; set; }

        int? WarnTime { get; set; }

        int? MaxTime { get; set; }

        bool? PartialAct { get; set; }

        bool? PreemptAll { get; set; }

        bool? PreemptKill { get; set; }

        bool? RecoverZones { get; set; }

        bool? RequirePTT { get; set; }

        bool? Duck { get; set; }

        bool? PartialCont { get; set; }

        int? MuteFlag { get; set; }

        bool? EmergencyFlag { get; set; }

        Color StrobeColor { get; set; }
    }
}
