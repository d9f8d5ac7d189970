/*
 * Declares one icon inside a touch icon panel: caption, optional icon type, a target URL with a
 * refresh interval, colors, size and a selection flag.
 */
using System.Windows.Media;
namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces
{
    using Evvofen.ObvoRa.Model.MicTemplates;
    using Evvofen.ObvoRa.Types;
    using Evvofen.GUI.Interfaces;

    public interface IActionIcon : IEvvofenViewModelBase, ICloneable<IActionIcon>, IModelParser<TouchMicTemplateActionIcon>
    {
        string Caption { get; set; }

        /// <summary>
        /// Nullable, so an icon may have no visual type.
        /// </summary>
        IconVisualTypes? IconType { get; set; }

        string TargetUrl { get; set; }

        /// <summary>
        /// A ushort caps the interval at 65535 milliseconds.
        /// </summary>
        ushort RefreshMs { get; set; }

        VACSAction LiveAction { get; }

        ImageSource IconImage { get; }

        Color IconTextColor { get; set; }

        Brush IconTextBrush { get; }

        bool IsSelected { get; set; }

        string IconUrl { get; }

        int Width { get; set; }

        int Height { get; set; }
    }
}
