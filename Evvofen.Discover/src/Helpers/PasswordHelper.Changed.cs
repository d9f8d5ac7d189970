using System.Windows;
using System.Windows.Controls;

namespace Evvofen.Discover.Helpers
{
    // The other half of PasswordHelper (missing from the first commit): the handler its Password
    // property names.
    public static partial class PasswordHelper
    {
        /// <summary>
        /// A value set on the attached property by a binding (not by the box itself, which raises
        /// IsUpdating around its own write) is shown in the box.
        /// </summary>
        private static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is PasswordBox passwordBox) || GetIsUpdating(passwordBox)) return;
            passwordBox.PasswordChanged -= PasswordChanged;
            passwordBox.Password = (string)e.NewValue;
            passwordBox.PasswordChanged += PasswordChanged;
        }
    }
}
