/*
 * Code-behind for an update notification: when the view is activated it binds ClickAction to the
 * action button and the short and long descriptions to their labels, and all three bindings are
 * disposed on deactivation.
 */
using System.Diagnostics.Contracts;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using Evvofen.Discover.ViewModels.Notifications;
using ReactiveUI;

namespace Evvofen.Discover.Views.Notifications
{
    /// <summary>
    /// Gives the XAML partial class a non-generic base, because XAML cannot name the generic
    /// ReactiveUserControl directly.
    /// </summary>
    public class SoftwareUpdateNotificationViewBase : ReactiveUserControl<SoftwareUpdateNotificationViewModel> {}

    /// <summary>
    /// Interaction logic for SoftwareUpdateNotificationView.xaml
    /// </summary>
    public partial class SoftwareUpdateNotificationView
    {
        public SoftwareUpdateNotificationView()
        {
            InitializeComponent();
            this.WhenActivated((CompositeDisposable disposed) =>
            {
                this.BindCommand(ViewModel, x => x.ClickAction, x => x.ActionButton).DisposeWith(disposed);

                this.OneWayBind(ViewModel, x => x.ShortDescription, x => x.ShortDescriptionLabel.Text).DisposeWith(disposed);
                this.OneWayBind(ViewModel, x => x.Description, x => x.DescriptionLabel.Text).DisposeWith(disposed);
            });
        }
    }
}
