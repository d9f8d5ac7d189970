/*
 * Describes one audio take owned by an IVacs: its type, nullable take number, volume adjustment,
 * text, description, float duration and file name.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    using Evvofen.ObvoRa.Model;
    using Evvofen.ObvoRa.Types;
    using Evvofen.GUI.Interfaces;

    /// <summary>
    /// Slottable by an int key and paired with the VacsTake model.
    /// </summary>
    public interface IVacsTake : ISlottable<int>, IModelParser<VacsTake>
    {
        TakeTypes TakeType { get; }

        /// <summary>
        /// The take number; the same as the ID.
        /// </summary>
        int? Take { get; }

        double VolumeAdjustment { get; set; }

        IVacs ParentSystem { get; }

        string VisualText { get; set; }

        string Description { get; set; }

        float Duration { get; set; }

        string FileName { get; set; }
    }
}
