/*
 * Declares a touch mic template button: caption, ushort result ID, action, a confirm flag and WPF
 * colors with their brushes, plus MergeInto for copying into another button.
 */
using System.Windows.Media;
namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces
{
    using JetBrains.Annotations;
    using Evvofen.ObvoRa.Model.MicTemplates;

    public interface IActionButton : ITouchMicTemplateObject, ICloneable<ITouchMicTemplateObject>, IIdentifiable<int>, IModelParser<TouchMicTemplateActionButton>
    {
        string Caption { get; set; }

        ushort ResultId { get; set; }

        VACSAction ButtonAction { get; set; }

        bool Confirm { get; set; }

        Color BackgroundColor { get; set; }

        Brush BackgroundBrush { get; }

        Color TextColor { get; set; }

        Brush TextBrush { get; }

        double FontSize { get; }

        /// <summary>
        /// The target is marked NotNull, so passing null breaks the contract.
        /// </summary>
        void MergeInto([NotNull] IActionButton target);
    }
}
