/*
 * Delivers a device event to typed handlers. Attaching the first handler subscribes to the service
 * talker's MessageReceived, and removing the last one unsubscribes. Each incoming message is
 * matched to this event and its parent object, decoded, wrapped in a new TEventArgs and handed to
 * every handler. One lock guards the handler list in the accessors and during dispatch.
 */
using Evvofen.ObvoRa.Logging;
using Evvofen.Garrinor;
using Evvofen.Garrinor.I24;
using System;
using System.Collections.ObjectModel;

namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
    public abstract class I24Event<TEventArgs> : I24Event where TEventArgs : I24EventArgs, new()
    {
        private readonly object _locker = new object();

        protected EventHandler<TEventArgs> received;
        public virtual event EventHandler<TEventArgs> Received
        {
            add
            {
                // Handlers can be added only after RegisterForAsync has completed; otherwise this
                // throws.
                lock (_locker)
                {
                    if (BeenRegisteredFor)
                    {
                        if (received == null)
                            GarriNorServiceTalker.Instance.MessageReceived += IBaseMessageReceived;
                        received += value;
                    }
                    else
                        throw new InvalidOperationException("Register for the event via the RegisterFor method before listening to the event");
                }
            }

            remove
            {
                lock (_locker)
                {
                    received -= value;
                    if (received == null)
                        GarriNorServiceTalker.Instance.MessageReceived -= IBaseMessageReceived;
                }
            }
        }

        protected void IBaseMessageReceived(string ip, ResponseMessage iednetMessage)
        {
            try
            {
                lock (_locker)
                {
                    // Matches on the parent device's IP, object ID 0xFF00 and this event's message
                    // ID. It then checks that the reply handle is the parent object and the
                    // destination handle is the stored ResponseID.
                    if (ip == ParentObject.Device.IP.ToString() && iednetMessage.ObjectID == 0xFF00 && iednetMessage.MessageID == EventID.Value)
                    {
                        i24Message msg = new i24Message(iednetMessage.WholeMessageBuffer());
                        if (msg.Reply.Value.ObjHandle.Value == ParentObject.Handle && msg.Destination.Value.ObjHandle.Value == ResponseID)
                        {
                            msg = base.interpretResponse(iednetMessage.WholeMessageBuffer());
                            Collection<Evvofen.Garrinor.I24.Types.I24DataType> cp = new Collection<Evvofen.Garrinor.I24.Types.I24DataType>(msg.Parameters);
                            var ev = new TEventArgs();
                            ev.Init(cp);
                            // BeginInvoke starts each handler without waiting for it, so the
                            // callback returns without waiting on handlers.
                            foreach (EventHandler<TEventArgs> handler in received.GetInvocationList())
                                handler.BeginInvoke(this, ev, null, null);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure in matching, decoding or dispatch is logged and not rethrown to the
                // service talker.
                Logger.Exception(e);
            }
        }
    }
}
