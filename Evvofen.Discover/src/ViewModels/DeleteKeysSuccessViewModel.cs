/*
 * An empty reactive view model with no state or behavior of its own.
 */
using ReactiveUI;

namespace Evvofen.Discover.ViewModels
{
    public class DeleteKeysSuccessViewModel : ReactiveObject
    {
    }
}
