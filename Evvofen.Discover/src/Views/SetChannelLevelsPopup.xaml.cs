/*
 * Shows a window whose title follows the view model's CommandText and whose ItmLevels list shows
 * its Channels.
 */
using Evvofen.Discover.ViewModels.Operations;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;

namespace Evvofen.Discover.Views
{
    /// <summary>
    /// Interaction logic for SetChannelLevelsPopup.xaml
    /// </summary>
    public class SetChannelLevelsPopupBase : ReactiveWindow<SetChannelLevelsViewModel>
    {
        public SetChannelLevelsPopupBase()
        {
        }
    }

    public partial class SetChannelLevelsPopup : SetChannelLevelsPopupBase
    {
        public SetChannelLevelsPopup()
        {
            this.InitializeComponent();

            // ViewModel is not assigned here. Whatever the caller assigns is picked up by these
            // bindings when it changes.
            this.WhenActivated(disposed =>
            {
                this.OneWayBind(this.ViewModel, vm => vm.CommandText, v => v.Title).DisposeWith(disposed);
                this.OneWayBind(this.ViewModel, vm => vm.Channels, v => v.ItmLevels.ItemsSource).DisposeWith(disposed);
            });
        }
    }
}
