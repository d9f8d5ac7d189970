/*
 * Lets callers await a Task reference that may be null by substituting a completed task, or one
 * holding a default value.
 */
using System.Threading.Tasks;

namespace Evvofen.Discover
{
    public static class Extensions
    {
        public static Task ForAwait(this Task task)
        {
            return task ?? Task.CompletedTask;
        }

        public static Task<T> ForAwait<T>(this Task<T> task, T defaultValue = default)
        {
            return task ?? Task.FromResult(defaultValue);
        }
    }
}
