using System.Threading.Tasks;

namespace Evvofen.Discover.ViewModels
{
    /// <summary>
    /// A view model whose device (or subunit) can be made to identify itself; the Locate operation
    /// switches a device and its locatable subunits on or off together.
    /// </summary>
    public interface ILocatableViewModel
    {
        Task LocateAsync();

        Task StopLocateAsync();
    }
}
