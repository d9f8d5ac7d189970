namespace Evvofen.En54.Common
{
    /// <summary>
    /// Extension methods to arrays
    /// </summary>
    public static class ArrayHelpers
    {
        /// <summary>
        /// Fills the array completely with specified value
        /// </summary>
        /// <typeparam name="T">element type of array</typeparam>
        /// <param name="array">array</param>
        /// <param name="initValue">the value to fillup with</param>
        public static void FillWith<T>(this T[] array, T initValue)
        {
            // Throws NullReferenceException on a null array; an empty array is left unchanged.
            for (var i = 0; i < array.Length; i++)
            {
                array[i] = initValue;
            }
        }

        /// <summary>
        /// Initializes content of array to specified value
        /// </summary>
        /// <typeparam name="T">element type of array</typeparam>
        /// <param name="array">array</param>
        /// <param name="initValue">the value to fillup with</param>
        /// <returns>the initialized array</returns>
        public static T[] InitializeTo<T>(this T[] array, T initValue)
        {
            // Returns the same instance, so a call can be chained onto an array creation
            // expression.
            array.FillWith(initValue);
            return array;
        }

        /// <summary>
        /// Auto enlarging buffer
        /// </summary>
        /// <param name="buffer">byte array buffer that needs to be enlarged</param>
        /// <param name="size">size needed in buffer</param>
        public static void GetBuffer(ref byte[] buffer, int size)
        {
            // The old contents are not copied; a buffer that is already big enough is kept as is,
            // so it may be longer than size and hold stale data.
            if (buffer == null || size > buffer.Length)
            {
                buffer = new byte[size];
            }
        }

        /// <summary>
        /// Auto enlarging buffer
        /// </summary>
        /// <param name="buffer">byte array buffer that needs to be enlarged</param>
        /// <param name="size">size needed in buffer</param>
        public static void GetBuffer(ref short[] buffer, int size)
        {
            // Same rule as the byte overload: grow only, never shrink, and no copy of the old
            // contents.
            if (buffer == null || size > buffer.Length)
            {
                buffer = new short[size];
            }
        }
    }
}
