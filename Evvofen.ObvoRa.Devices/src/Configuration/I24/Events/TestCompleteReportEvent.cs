/*
 * Turns incoming I24 test-complete reports into a typed event. The constructor registers nine
 * reply parameters in a fixed order, and the nested args class's Init reads the decoded values
 * back by the same positions. The Received accessors hook IBaseMessageReceived onto
 * GarriNorServiceTalker.Instance.MessageReceived only while at least one subscriber exists, and
 * keep BeenRegisteredFor in step with that.
 */
using System;
using System.Collections.ObjectModel;
using Evvofen.Garrinor;
using Evvofen.Garrinor.I24.Types;

using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Events;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Events
{
    public class TestCompleteReportEvent : I24Event<TestCompleteReportEvent.TestCompleteReportEventArgs>
    {
        /// <summary>
        /// Guards the received delegate and the talker subscription as one unit. Without it, two
        /// threads adding at once could both see zero subscribers and attach IBaseMessageReceived
        /// twice.
        /// </summary>
        private readonly object eventLocker = new object();

        public override event EventHandler<TestCompleteReportEventArgs> Received
        {
            add
            {
                lock (eventLocker)
                {
                    // With received still null the count is taken as 0, so the first subscriber
                    // hooks the talker handler before it is added itself.
                    if ((received?.GetInvocationList().Length ?? 0) == 0)
                    {
                        GarriNorServiceTalker.Instance.MessageReceived += IBaseMessageReceived;
                        BeenRegisteredFor = true;
                    }
                    received += value;
                }
            }
            remove
            {
                lock (eventLocker)
                {
                    received -= value;
                    // Checked after the removal, so the talker handler is detached only when the
                    // last subscriber has gone.
                    if ((received?.GetInvocationList().Length ?? 0) == 0)
                    {
                        BeenRegisteredFor = false;
                        GarriNorServiceTalker.Instance.MessageReceived -= IBaseMessageReceived;
                    }
                }
            }
        }

        public TestCompleteReportEvent()
            : base()
        {
            // The registration order fixes the index Init reads for each value, with
            // TestSerialNumber at 0 and FailCount at 8. Adding or reordering a parameter here
            // needs the same change in Init.
            base.addReplyParameter("TestSerialNumber", 2, false, false, -1, false, false, -1);
            base.addReplyParameter("TestSequenceNumber", 2, false, false, -1, false, false, -1);
            base.addReplyParameter("TestModeFlags", 2, false, false, -1, false, false, -1);
            base.addReplyParameter("TestDateTime", 169, false, false, -1, false, false, -1);
            base.addReplyParameter("TestPointID", 2, false, false, -1, false, false, -1);
            base.addReplyParameter("TestSettingCode", 2, false, false, -1, false, false, -1);
            base.addReplyParameter("TestRecordCount", 2, false, false, -1, false, false, -1);
            base.addReplyParameter("PassCount", 2, false, false, -1, false, false, -1);
            base.addReplyParameter("FailCount", 2, false, false, -1, false, false, -1);
        }

        public class TestCompleteReportEventArgs : I24EventArgs
        {
            /// <summary>
            /// Each element is cast to its concrete type by position, so a shorter collection or an
            /// element of another type throws instead of leaving defaults.
            /// </summary>
            public override void Init(Collection<I24DataType> values)
            {
                this.TestSerialNumber = ((UWORD)values[0]).Value;
                this.TestSequenceNumber = ((UWORD)values[1]).Value;
                this.TestModeFlags = ((UWORD)values[2]).Value;
                this.TestDateTime = ((evvofenDATE_TIME)values[3]).Value;
                this.TestPointID = ((UWORD)values[4]).Value;
                this.TestSetting = ((UWORD)values[5]).Value;
                this.TestRecordcount = ((UWORD)values[6]).Value;
                this.PassCount = ((UWORD)values[7]).Value;
                this.FailCount = ((UWORD)values[8]).Value;
            }

            /// <summary>
            /// Setters are private, so these values are set only through Init.
            /// </summary>
            public UInt16 TestSerialNumber { get; private set; }
            public UInt16 TestSequenceNumber { get; private set; }
            public UInt16 TestModeFlags { get; private set; }
            public DateTime TestDateTime { get; private set; }
            public UInt16 TestPointID { get; private set; }
            public UInt16 TestSetting { get; private set; }
            public UInt16 TestRecordcount { get; private set; }
            public UInt16 PassCount { get; private set; }
            public UInt16 FailCount { get; private set; }
        }
    }
}
