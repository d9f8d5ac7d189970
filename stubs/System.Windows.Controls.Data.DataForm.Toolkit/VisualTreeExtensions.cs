// Stand-in for the Silverlight Toolkit's visual-tree helpers and the Silverlight form of
// Dispatcher.BeginInvoke(Action).
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows.Controls.Primitives
{
    public static class VisualTreeExtensions
    {
        /// <summary>Every visual below the element, breadth first.</summary>
        public static IEnumerable<DependencyObject> GetVisualDescendants(this DependencyObject element)
        {
            var queue = new Queue<DependencyObject>();
            queue.Enqueue(element);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                int count = current is Visual || current is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetChildrenCount(current) : 0;
                for (int i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(current, i);
                    yield return child;
                    queue.Enqueue(child);
                }
            }
        }

        /// <summary>Every visual above the element, nearest first.</summary>
        public static IEnumerable<DependencyObject> GetVisualAncestors(this DependencyObject element)
        {
            var current = element == null ? null : (element is Visual || element is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element));
            while (current != null)
            {
                yield return current;
                current = current is Visual || current is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current);
            }
        }
    }
}

namespace System.Windows.Controls
{
    public static class DispatcherActionExtensions
    {
        public static DispatcherOperation BeginInvoke(this Dispatcher dispatcher, Action action)
        {
            return dispatcher.BeginInvoke(action, DispatcherPriority.Normal);
        }
    }
}
