/*
 * Defines the event data for the live feed events: an abstract generic base holding one read-only
 * message, and nine thin subclasses. Each subclass fixes the message type to one Live... wrapper,
 * so every event on LiveDataFeed hands its handlers a typed Message.
 */
using System;
using Evvofen.ObvoRa.LiveFeed.FeedMessages;

namespace Evvofen.ObvoRa.LiveFeed
{
    /// <summary>
    /// The constraint limits TMessage to LiveFeedMessage types. Subclasses only pass their wrapper
    /// through to this base.
    /// </summary>
    public abstract class EvvofenLiveFeedMessageEventArgs<TMessage> : EventArgs where TMessage : LiveFeedMessage
    {
        protected EvvofenLiveFeedMessageEventArgs(TMessage message)
        {
            Message = message;
        }

        /// <summary>
        /// Set once by the constructor and never changed afterwards. It is not checked for null, so
        /// it holds whatever wrapper the raising code passed.
        /// </summary>
        public TMessage Message { get; }
    }



    /// <summary>
    /// Carries a LiveAnnouncementMessage to AnnouncementReceived handlers.
    /// </summary>
    public class AnnouncementMessageReceiveEventArgs : EvvofenLiveFeedMessageEventArgs<LiveAnnouncementMessage>
    {
        public AnnouncementMessageReceiveEventArgs(LiveAnnouncementMessage message) : base(message)
        {

        }
    }

    public class ScheduledToneMessageReceivedEventArgs : EvvofenLiveFeedMessageEventArgs<LiveScheduledToneMessage>
    {
        public ScheduledToneMessageReceivedEventArgs(LiveScheduledToneMessage message) : base(message)
        {

        }
    }

    public class AmbientMessageReceivedEventArgs : EvvofenLiveFeedMessageEventArgs<LiveAmbientMessage>
    {
        public AmbientMessageReceivedEventArgs(LiveAmbientMessage message) : base(message)
        {

        }
    }

    public class MonTestMessageReceivedEventArgs : EvvofenLiveFeedMessageEventArgs<LiveMonTestMessage>
    {
        public MonTestMessageReceivedEventArgs(LiveMonTestMessage message) : base(message)
        {

        }
    }

    public class FaultMessageReceivedEventArgs : EvvofenLiveFeedMessageEventArgs<LiveFaultMessage>
    {
        public FaultMessageReceivedEventArgs(LiveFaultMessage message) : base(message)
        {

        }
    }

    public class LifelineMessageReceivedEventArgs : EvvofenLiveFeedMessageEventArgs<LiveLifelineMessage>
    {
        public LifelineMessageReceivedEventArgs(LiveLifelineMessage message) : base(message)
        {

        }
    }

    public class DeviceMessageReceivedEventArgs : EvvofenLiveFeedMessageEventArgs<LiveDeviceMessage>
    {
        public DeviceMessageReceivedEventArgs(LiveDeviceMessage message) : base(message)
        {

        }
    }

    public class MeterMessageReceivedEventArgs : EvvofenLiveFeedMessageEventArgs<LiveMeterMessage>
    {
        public MeterMessageReceivedEventArgs(LiveMeterMessage message) : base(message)
        {

        }
    }

    /// <summary>
    /// Carries a LiveEventActivityMessage to EventActivityReceived handlers.
    /// </summary>
    public class EventActivityMessageReceivedEventArgs : EvvofenLiveFeedMessageEventArgs<LiveEventActivityMessage>
    {
        public EventActivityMessageReceivedEventArgs(LiveEventActivityMessage message) : base(message)
        {

        }
    }
}
