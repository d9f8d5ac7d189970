using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive;
using System.Reactive.Linq;

namespace Evvofen.Discover.ViewModels
{
    /// <summary>
    ///     Defines the <see cref="ColumnViewModel" />.
    /// </summary>
    public class ColumnViewModel : ReactiveObject
    {
        /// <summary>
        ///     Gets or sets the Name.
        /// </summary>
        [Reactive]
        public string Name { get; set; }

        /// <summary>
        ///     Gets or sets the DisplayString.
        /// </summary>
        [Reactive]
        public string DisplayString { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether IsVisible.
        /// </summary>
        [Reactive]
        public bool IsVisible { get; set; }
    }
}
