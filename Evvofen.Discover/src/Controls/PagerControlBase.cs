/*
 * A non-generic base for views: a ReactiveUserControl bound to PagerViewModel.
 */
using Evvofen.Discover.ViewModels;
using ReactiveUI;

namespace Evvofen.Discover.Controls
{
    public class PagerControlBase : ReactiveUserControl<PagerViewModel>
    {
    }
}
