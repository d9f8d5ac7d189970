/*
 * Caps how many WebSocket connections are created at once by running each creation delegate while
 * holding a slot of a shared semaphore, five slots by default. Each SynchronizeCreationAsync
 * overload waits for a slot, optionally bounded by the configured timeout and a cancellation
 * token. It then runs the delegate, logs any failure, passes that failure on to the caller and
 * frees the slot. SetConcurrencySettings replaces the semaphore and timeout for later calls.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Logging;

namespace Evvofen.ObvoRa.Devices
{
    /// <summary>
    /// A static class to enforce a maximum number of connections when opening WebSocket connections to devices.
    /// </summary>
    public static class WebSocketManager
    {
        /// <summary>
        /// Five creations may run at once; a sixth caller waits until one finishes or the timeout
        /// expires.
        /// </summary>
        private static SemaphoreSlim WebSocketCreationLocker { get; set; } = new SemaphoreSlim(5);

        /// <summary>
        /// Null means callers wait for a slot without any time limit.
        /// </summary>
        private static TimeSpan? ConnectionTimeout { get; set; } = TimeSpan.FromSeconds(60);

        public static void SetConcurrencySettings(int numberOfConnections, TimeSpan? connectionTimeout)
        {
            if (numberOfConnections < 1)
            {
                throw new ArgumentException("Minimum of 1 concurrent connection", nameof(numberOfConnections));
            }

            // A null timeout compares as false here, so it is accepted and turns off the time
            // limit.
            if (connectionTimeout < TimeSpan.Zero)
            {
                throw new ArgumentException("Connection timeout must be positive", nameof(connectionTimeout));
            }

            // Creates a new semaphore rather than resizing the old one. Calls already waiting or
            // running keep their captured semaphore and release to it, so the new limit applies
            // only to later calls.
            WebSocketCreationLocker = new SemaphoreSlim(numberOfConnections);
            ConnectionTimeout = connectionTimeout;
        }

        public static async Task<T> SynchronizeCreationAsync<T>(Func<Task<T>> creationTask, CancellationToken? canceller = null)
        {
            // Captured once so the slot is released to the same semaphore it was taken from, even
            // if SetConcurrencySettings swaps it mid-call.
            var locker = WebSocketCreationLocker;
            if (canceller.HasValue)
            {
                if (ConnectionTimeout.HasValue)
                {
                    // A false result means the timeout passed first and becomes a
                    // TimeoutException; cancellation throws from the wait itself. Either way no
                    // slot is held, so nothing is released.
                    var didConnect = await locker.WaitAsync((TimeSpan)ConnectionTimeout, canceller.Value)
                                                                  .ConfigureAwait(false);
                    if (!didConnect)
                    {
                        throw new TimeoutException();
                    }
                }
                else
                {
                    // Without a timeout, only the token can end the wait early.
                    await locker.WaitAsync(canceller.Value)
                                                 .ConfigureAwait(false);
                }
            }
            else if (ConnectionTimeout.HasValue)
            {
                var didConnect = await locker.WaitAsync((TimeSpan)ConnectionTimeout)
                                                              .ConfigureAwait(false);
                if (!didConnect)
                {
                    throw new TimeoutException();
                }
            }
            else
            {
                // With neither a token nor a timeout, waits indefinitely for a slot.
                await locker.WaitAsync()
                                             .ConfigureAwait(false);
            }

            try
            {
                return await creationTask()
                            .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                // Awaiting a faulted task rethrows the same exception after it has been logged, so
                // callers still see the failure.
                return await Task.FromException<T>(ex)
                                 .ConfigureAwait(false);
            }
            finally
            {
                // Runs on success and failure alike, since the slot was acquired before the try.
                locker.Release();
            }
        }

        /// <summary>
        /// Same slot handling as the generic overload, for creation delegates that return no value.
        /// </summary>
        public static async Task SynchronizeCreationAsync(Func<Task> creationTask, CancellationToken? canceller = null)
        {
            var locker = WebSocketCreationLocker;
            if (canceller.HasValue)
            {
                if (ConnectionTimeout.HasValue)
                {
                    var didConnect = await locker.WaitAsync((TimeSpan)ConnectionTimeout, canceller.Value)
                                                                  .ConfigureAwait(false);
                    if (!didConnect)
                    {
                        throw new TimeoutException();
                    }
                }
                else
                {
                    await locker.WaitAsync(canceller.Value)
                                                 .ConfigureAwait(false);
                }
            }
            else if (ConnectionTimeout.HasValue)
            {
                var didConnect = await locker.WaitAsync((TimeSpan)ConnectionTimeout)
                                                              .ConfigureAwait(false);
                if (!didConnect)
                {
                    throw new TimeoutException();
                }
            }
            else
            {
                await locker.WaitAsync()
                                             .ConfigureAwait(false);
            }

            try
            {
                await creationTask().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                await Task.FromException(ex)
                          .ConfigureAwait(false);
            }
            finally
            {
                locker.Release();
            }
        }
    }
}
