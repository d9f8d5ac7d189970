/*
 * Locate feature contracts: a base on-and-off switch plus timeout and audible-level extensions,
 * each as a property with async get and set methods.
 */
using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices
{
    public interface ILocatable
    {
        #region Properties

        bool LocateEnabled { get; }

        #endregion

        #region Accessors
        System.Threading.Tasks.Task<bool> GetLocateEnabledAsync();
        /// <summary>
        /// The timeout is optional and defaults to null, so callers can switch locate on without
        /// giving one.
        /// </summary>
        System.Threading.Tasks.Task            SetLocateEnabledAsync( bool enabled, TimeSpan? timeout = null );

        #endregion
    }

    public interface ITimeoutLocatable : ILocatable
    {
        #region Properties

        TimeSpan LocateTimeout { get; }

        #endregion

        #region Accessors

        System.Threading.Tasks.Task<TimeSpan> GetLocateTimeoutAsync();
        System.Threading.Tasks.Task           SetLocateTimeoutAsync( TimeSpan timeout );

        #endregion
    }

    public interface IAudibleLocatable : ILocatable
    {
        #region Properties

        double LocateLevel { get; }

        #endregion

        #region Accessors

        System.Threading.Tasks.Task<double> GetLocateLevelAsync();
        System.Threading.Tasks.Task           SetLocateLevelAsync( double level );

        #endregion
    }
}
