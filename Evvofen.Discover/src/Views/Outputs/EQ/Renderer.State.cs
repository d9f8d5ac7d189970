using System.Collections.Generic;
using System.Windows;

namespace Evvofen.Discover.Views.Outputs.EQ
{
    /// <summary>
    /// The drawing state the renderer keeps between a draw and the mouse presses that follow it
    /// (the first commit lacks this half of the class).
    /// </summary>
    public sealed partial class Renderer
    {
        /// <summary>
        /// Marker position of each drawn band, by band index; rebuilt on every draw.
        /// </summary>
        private readonly Dictionary<int, Point> _bandPoints = new();

        /// <summary>
        /// The two bandwidth handles of the selected band, or null when none are drawn.
        /// </summary>
        private Point? _pointF1;
        private Point? _pointF2;

        /// <summary>
        /// Marker position of the selected band at the last draw.
        /// </summary>
        private Point? _selBandPoint;
    }
}
