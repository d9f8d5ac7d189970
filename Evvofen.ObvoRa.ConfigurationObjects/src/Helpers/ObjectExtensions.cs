using System;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    /// <summary>
    /// Fluent helper the configuration objects use to fill a new model inline.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>Runs <paramref name="apply"/> on the object and returns the object.</summary>
        public static T With<T>(this T target, Action<T> apply)
        {
            apply(target);
            return target;
        }
    }
}
