/*
 * Declares a view model that holds an image source and a file name, with a settable IsLoading
 * flag.
 */
using Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision;
using System.Windows.Media;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface IImageOwner : Evvofen.GUI.Interfaces.IEvvofenViewModelBase
    {
        bool IsLoading { get; set; }
        ImageSource ImageSource { get; set; }
        string FileName { get; set; }
    }
}
