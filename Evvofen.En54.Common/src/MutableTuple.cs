/*
 * Two- and three-item holders whose items are public fields, so they can be reassigned after
 * construction.
 */
namespace Evvofen.En54.Common
{
    public class MutableTuple<T1, T2>
    {
        public T1 Item1;
        public T2 Item2;

        public MutableTuple(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }
    }

    public class MutableTuple<T1, T2, T3>
    {
        public T1 Item1;
        public T2 Item2;
        public T3 Item3;

        public MutableTuple(T1 item1, T2 item2, T3 item3)
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
        }
    }
}
