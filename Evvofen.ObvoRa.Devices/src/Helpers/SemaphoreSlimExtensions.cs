using System;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices
{
    public static class SemaphoreSlimExtensions
    {
        /// <summary>
        /// Enters the semaphore for the life of the returned handle: dispose it to release.
        /// Throws TimeoutException when the semaphore is not entered within the timeout.
        /// </summary>
        public static async Task<IDisposable> LockAsync(this SemaphoreSlim semaphore, int millisecondsTimeout)
        {
            if (!await semaphore.WaitAsync(millisecondsTimeout).ConfigureAwait(false))
                throw new TimeoutException("Timed out waiting for the lock");
            return new Releaser(semaphore);
        }

        private sealed class Releaser : IDisposable
        {
            private SemaphoreSlim _semaphore;

            public Releaser(SemaphoreSlim semaphore) => _semaphore = semaphore;

            public void Dispose() => Interlocked.Exchange(ref _semaphore, null)?.Release();
        }
    }
}
