using System.Linq;
using System.Windows.Controls;

namespace Evvofen.GUI.Controls
{
    /// <summary>
    /// Keeps the user on the current tab (while a form is being edited): the other tabs are
    /// disabled until selection is enabled again.
    /// </summary>
    public static class TabControlExtensions
    {
        public static void DisableSelection(this TabControl tabControl)
        {
            foreach (var tab in tabControl.Items.OfType<TabItem>().Where(t => !t.IsSelected))
                tab.IsEnabled = false;
        }

        public static void EnableSelection(this TabControl tabControl)
        {
            foreach (var tab in tabControl.Items.OfType<TabItem>())
                tab.IsEnabled = true;
        }
    }
}
