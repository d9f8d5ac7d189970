/*
 * Treats a boxed int priority within five of int.MaxValue as background.
 */
namespace Evvofen.En54.Common
{
    public static class IComparableExtensions
    {
        public static bool IsBackground(this System.IComparable priority)
        {
            return (int) priority >= int.MaxValue - 5;
        }
    }
}
