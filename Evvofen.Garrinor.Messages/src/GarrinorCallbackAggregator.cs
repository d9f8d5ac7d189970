/*
 * Routes incoming messages from a GarriNorServiceTalker to handlers registered per message type.
 * The constructor subscribes to MessageReceived, and each received ResponseMessage is interpreted
 * and its runtime type looked up in the handler table. Dispose or the finalizer unsubscribes and
 * clears the table.
 */
using System;

namespace Evvofen.Garrinor.Messages
{
    public class GarrinorCallbackAggregator : IDisposable
    {
        /// <summary>
        /// The key is the exact message type, and the value is a multicast Action&lt;string, T&gt;
        /// for that type.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<Type, Delegate> _handlers = new System.Collections.Generic.Dictionary<Type, Delegate>();
        GarriNorServiceTalker _garrinorMgr;
        private bool _disposed = false;

        public GarrinorCallbackAggregator(GarriNorServiceTalker garrinorMgr)
        {
            _garrinorMgr = garrinorMgr;
            _garrinorMgr.MessageReceived += GarrinorMessageReceived;
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                Close();
            }
        }

        void Close()
        {
            _garrinorMgr.MessageReceived -= GarrinorMessageReceived;
            _handlers.Clear();
        }


        public void AddHandler<TMessageType>(Action<string, TMessageType> h) where TMessageType : IGarrinorMessage
        {
            // A second handler for the same type is chained, so both run in registration order.
            if (_handlers.ContainsKey(typeof(TMessageType)))
                _handlers[typeof(TMessageType)] = Delegate.Combine(_handlers[typeof(TMessageType)], h);
            else
                _handlers[typeof(TMessageType)] = h;
        }

        public void RemoveHandler<TMessageType>(Action<string, TMessageType> h)
        {
            if (_handlers.ContainsKey(typeof(TMessageType)))
            {
                var remove = Delegate.Remove(_handlers[typeof(TMessageType)], h);
                // Delegate.Remove returns null once the last handler is gone, and then the entry
                // is dropped.
                if (remove == null || remove.GetInvocationList().Length == 0)
                    _handlers.Remove(typeof(TMessageType));
                else
                    _handlers[typeof(TMessageType)] = remove;
            }
        }

        private void GarrinorMessageReceived(string ip, ResponseMessage response)
        {
            var rsp = response.InterpretResponse();
            var t = rsp.GetType();
            // Matching is by exact runtime type, so a handler registered for a base type or
            // interface is not called for derived messages.
            if (_handlers.ContainsKey(t))
                _handlers[t].DynamicInvoke(ip, rsp);
        }

        ~GarrinorCallbackAggregator()
        {
            if (!_disposed)
                Close();
        }
    }
}
