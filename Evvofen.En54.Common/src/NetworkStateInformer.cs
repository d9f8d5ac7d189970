/*
 * Watches address-change notifications and reports a change of local network status only after a
 * cool-down, with separate waits for going up and going down. Each flip cancels any pending
 * notification and starts a new background wait. That wait raises NetworkStatusChanged only if no
 * newer flip cancelled it first. While a wait is pending, NetworkUp still reports the state from
 * before the flip.
 */
using System;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.En54.Common
{
    public class NetworkStateInformer : INetworkStateInformer, IDisposable
    {
        private CancellationTokenSource _coolDownNotifyCanceller;
        private bool _currentNetworkUp;

        private bool _disposed;

        public NetworkStateInformer() : this(TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(0))
        {
        }

        public NetworkStateInformer(TimeSpan coolDownOnDisconnect, TimeSpan coolDownOnConnect)
        {
            _currentNetworkUp = NetworkHelper.GetLocalNetworkStatus();
            NetworkChange.NetworkAddressChanged += NetworkChange_NetworkAddressChanged;

            CoolDownOnDisconnect = coolDownOnDisconnect;
            CoolDownOnConnect = coolDownOnConnect;
        }

        public TimeSpan CoolDownOnConnect { get; set; }

        public TimeSpan CoolDownOnDisconnect { get; set; }

        private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            var networkUp = NetworkHelper.GetLocalNetworkStatus();
            // Address changes that leave the status unchanged are ignored.
            if (_currentNetworkUp == networkUp)
            {
                return;
            }

            _currentNetworkUp = networkUp;

            _coolDownNotifyCanceller?.Cancel();

            var coolDownTime = _currentNetworkUp ? CoolDownOnConnect : CoolDownOnDisconnect;
            var canceller = new CancellationTokenSource();
            _coolDownNotifyCanceller = canceller;
            Task.Run(() =>
            {
                // WaitOne returns false on timeout, meaning no newer flip cancelled this wait.
                // With the default zero cool-downs it returns at once.
                if (!canceller.Token.WaitHandle.WaitOne(coolDownTime))
                {
                    canceller.Cancel();
                    // The shared field is cleared only if it still holds this canceller, which
                    // leaves a newer flip's pending wait in place. Clearing it here means
                    // NetworkUp already reports the new state when handlers run.
                    Interlocked.CompareExchange(ref _coolDownNotifyCanceller, null, canceller);

                    NetworkStatusChanged?.Invoke(this, new NetworkStatusChangedEventArgs(_currentNetworkUp));
                }

                canceller.Cancel();
                Interlocked.CompareExchange(ref _coolDownNotifyCanceller, null, canceller);
            });
        }

        /// <summary>
        /// For example, after an up-to-down flip with a wait pending, the field is non-null and
        /// _currentNetworkUp is false, so NetworkUp returns true until the event fires.
        /// </summary>
        public bool NetworkUp => _coolDownNotifyCanceller != null ? !_currentNetworkUp : _currentNetworkUp;

        public event EventHandler<NetworkStatusChangedEventArgs> NetworkStatusChanged;

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            // This removes the handler from the static NetworkChange event, which until then keeps
            // this instance reachable.
            NetworkChange.NetworkAddressChanged -= NetworkChange_NetworkAddressChanged;
        }
    }

    public class NetworkStatusChangedEventArgs
    {
        private bool networkUp;

        public bool NetworkUp
        {
            get => networkUp;
        }

        public NetworkStatusChangedEventArgs(bool networkUp)
        {
            this.networkUp = networkUp;
        }
    }
}
