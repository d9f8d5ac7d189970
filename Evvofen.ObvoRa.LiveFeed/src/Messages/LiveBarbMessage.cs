using System.Text;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    /// <summary>
    /// Live feed barb message.
    /// </summary>
    public class LiveBarbMessage : LiveFeedMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LiveBarbMessage"/> class.
        /// </summary>
        public LiveBarbMessage()
        {
           
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LiveBarbMessage"/> class.
        /// </summary>
        /// <param name="message">
        /// the message to instanciate the live feed barb message.
        /// </param>
        internal LiveBarbMessage(string message)
            : base(message)
        {
            // Every attribute except 'M' is required here. The parses are not wrapped, so bad
            // numbers throw the framework's format or overflow exceptions, not
            // LiveFeedBadFormatException.
            string storage = AttValue('B');
            if (storage == string.Empty)
                throw new LiveFeedMissingAttributesException();
            // The fields are read in a fixed order, and the first missing one stops parsing,
            // leaving any later fields unset.
            BarbId = int.Parse(storage);
            storage = AttValue('E');
            if (storage == string.Empty)
                throw new LiveFeedMissingAttributesException();
            EventId = int.Parse(storage);

            storage = AttValue('D');
            if (storage == string.Empty)
                throw new LiveFeedMissingAttributesException();
            Desc = storage;

            storage = AttValue('S');
            if (storage == string.Empty)
                throw new LiveFeedMissingAttributesException();
            SensorId = uint.Parse(storage);

            storage = AttValue('M');
            if (storage == string.Empty)
                throw new LiveFeedMissingAttributesException();
            // 'M' is parsed into MessageDesc, and MessageString writes it back, so a parse
            // followed by a rebuild keeps it.
            MessageDesc = storage;
        }

        protected override char MessageCode
        {
            get
            {
                // A barb message uses 'S', which is also the attribute key for the sensor ID; the
                // two are separate namespaces.
                return 'S';
            }
        }

        /// <summary>
        /// Gets or sets Barb ID.
        /// </summary>
        public int BarbId { get; set; }

        /// <summary>
        /// Gets or sets Barb Description.
        /// </summary>
        public string Desc { get; set; }

        /// <summary>
        /// Gets or sets Sensor ID.
        /// </summary>
        public uint SensorId { get; set; }

        /// <summary>
        /// Gets or sets Event ID.
        /// </summary>
        public int EventId { get; set; }

        /// <summary>
        /// Gets or sets Message Description.
        /// </summary>
        public string MessageDesc { get; set; }

        public override string DebugString
        {
            get
            {
                var outStr = new StringBuilder();
                outStr.AppendLine(DebugDivider);
                outStr.AppendLine("        Barb MESSAGE");
                outStr.AppendLine("BarbId: " + BarbId);
                outStr.AppendLine("Desc: " + Desc);
                outStr.AppendLine("SensorId: " + SensorId);
                outStr.AppendLine("EventId: " + EventId);
                outStr.AppendLine(DebugDivider);
                return outStr.ToString();
            }
        }

        /// <summary>
        /// Gets the MessageBean string
        /// </summary>
        public override string MessageString
        {
            get
            {
                ClearAttributes();
                AddAttribute('B', BarbId.ToString());
                AddAttribute('D', Desc);
                AddAttribute('E', EventId.ToString());
                AddAttribute('S', SensorId.ToString());
                AddAttribute('M', MessageDesc);
                return base.MessageString;
            }
        }
    }


}
