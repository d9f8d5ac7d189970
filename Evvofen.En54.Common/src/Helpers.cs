/*
 * Small guard and cleanup helpers. The ref-based disposers release an object and reset the
 * caller's variable, so a repeat call does nothing. The ThrowIf methods build the requested
 * exception type by reflection, defaulting to ArgumentException. The event helpers invoke a
 * handler only when one is attached.
 */
using System;
using System.IO;
using System.Security;
using System.Runtime.Versioning;

namespace Evvofen.En54.Common
{
    public static class Helpers
    {
        public static void DisposeAndNull<T>(ref T disposable) where T: IDisposable
        {
            if (disposable != null)
            {
                disposable.Dispose();
                disposable = default(T);
            }
        }

        public static void CloseAndDispose<T>(ref T obj) where T: IDisposable
        {
            if (obj != null)
            {
                // A Stream gets Close before Dispose, and any other IDisposable gets only Dispose.
                var stream = obj as Stream;
                if (stream != null)
                {
                    stream.Close();
                }
                obj.Dispose();
                obj = default(T);
            }
        }

        public static void ThrowIfNull(object param, string exceptionMessage)
        {
            ThrowIfNull<ArgumentException>(param, exceptionMessage);
        }

        public static void ThrowIfNull<TException>(object param, string exceptionMessage) where TException : Exception
        {
            if (param == null)
            {
                // Activator picks a constructor taking one string, so TException needs a public
                // constructor of that shape or CreateInstance throws in place of the intended
                // exception.
                throw (TException)Activator.CreateInstance(typeof(TException), exceptionMessage);
            }
        }

        public static void ThrowIfTrue(bool test, string exceptionMessage)
        {
            ThrowIfTrue<ArgumentException>(test, exceptionMessage);
        }

        public static void ThrowIfTrue<TException>(bool test, string exceptionMessage) where TException : Exception
        {
            if (test)
            {
                throw (TException)Activator.CreateInstance(typeof(TException), exceptionMessage);
            }
        }

        public static void ThrowIfFalse(bool test, string exceptionMessage)
        {
            ThrowIfFalse<ArgumentException>(test, exceptionMessage);
        }

        public static void ThrowIfFalse<TException>(bool test, string exceptionMessage) where TException : Exception
        {
            // ThrowIfTrue is reused with the test negated, so both share the same construction
            // rule.
            ThrowIfTrue<TException>(!test, exceptionMessage);
        }

        /// <summary>
        /// Raises an event.
        /// </summary>
        /// <typeparam name="TEventArgs">The type of the event args.</typeparam>
        /// <param name="eventHandlers">The event to be raised.</param>
        /// <param name="sender">The sender object.</param>
        /// <param name="data">The data object to be associated with this event.</param>
        public static void SafelyRaiseEvent<TEventArgs>(this EventHandler<TEventArgs> eventHandlers, object sender, TEventArgs data)
        {
            // The handler arrives as a parameter, so the null check and the call act on the same
            // delegate value even if the event's subscribers change meanwhile.
            if (eventHandlers != null)
            {
                eventHandlers(sender, data);
            }
        }

        /// <summary>
        /// Raises an event.
        /// </summary>
        /// <param name="eventHandlers">The event to be raised.</param>
        /// <param name="sender">The sender object.</param>
        public static void SafelyRaiseEvent(this EventHandler eventHandlers, object sender)
        {
            if (eventHandlers != null)
            {
                // Handlers receive EventArgs.Empty rather than null.
                eventHandlers(sender, EventArgs.Empty);
            }
        }
    }
}
