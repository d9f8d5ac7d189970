/*
 * Represents a device status message on the live feed and converts between its attribute string
 * and typed properties through the base LiveFeedMessage. The parsing constructor requires 'I' and
 * 'O' and reads the other keys when present. Unlike the announcement parser, it lets errors from
 * int, bool and enum parsing escape unwrapped. MessageString clears and re-adds attributes under
 * the same keys, writing optional numbers and fields only when set, and DebugString embeds that
 * rebuilt string in its dump. The IP and Dante name arrays fall back to defaults when null, so
 * readers of those properties never get null.
 */
using System;
using System.Text;
using Evvofen.ObvoRa.Types;
using System.Linq;

namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    /// <summary>
    /// Live feed device message.
    /// </summary>
    public class LiveDeviceMessage : LiveFeedMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LiveDeviceMessage"/> class.
        /// </summary>
        /// <param name="message">
        /// the message to instanciate the live feed device message.
        /// </param>
        internal LiveDeviceMessage(string message)
            : base(message)
        {
            // extract IP address
            string s = AttValue('I');
            if (s == "")
                throw (new LiveFeedMissingAttributesException());
            IPAddresses = s.Split(',');

            // extract MAC address
            s = AttValue('M');
            MACAddress = s;

            // extract device online flag
            s = AttValue('O');
            if (s == "")
                throw (new LiveFeedMissingAttributesException());
            // bool.Parse accepts "True" or "false" in any letter case, matching what
            // IsOnline.ToString writes. Other text throws FormatException straight out of the
            // constructor.
            IsOnline = bool.Parse(s);

            // extract description
            Description = AttValue('D');

            // extract location
            Location = AttValue('L');

            // extract mic number
            s = AttValue('N');
            // Optional numbers stay null when absent, and MessageString then leaves them out;
            // non-numeric text throws from int.Parse.
            if (s != "")
                MicNumber = int.Parse(s);

            // extract frame number
            s = AttValue('F');
            if (s != "")
                FrameNumber = int.Parse(s);

            // extract group number
            s = AttValue('G');
            if (s != "")
                GroupNumber = int.Parse(s);

            // extract local device ID
            s = AttValue('A');
            if (s != "")
                LocalID = int.Parse(s);

            // extract device type
            s = AttValue('T');
            // Enum.Parse is case-sensitive here and also accepts a numeric string. MessageString
            // writes the member name back.
            if (s == "")
                Type = null;
            else
                Type = (DeviceTypes)Enum.Parse(typeof(DeviceTypes), s, false);

            // extract device model
            Model = AttValue('C');

            // extract version
            Version = AttValue('V');

            // extract dante name
            s = AttValue('S');
            // Dante names are split on commas like the IP list. When the key is blank, DanteNames
            // falls back to an empty array.
            if (!String.IsNullOrWhiteSpace(s))
            {
                DanteNames = s.Split(',');
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LiveDeviceMessage"/> class.
        /// </summary>
        public LiveDeviceMessage()
        {
            MicNumber = null;
            FrameNumber = null;
            GroupNumber = null;
            Description = "";
            Location = "";
            MACAddress = "";
        }

        private string[] ipAddresses;
        private string[] danteNames;

        protected override char MessageCode
        {
            get
            {
                return 'V';
            }
        }

        public string[] IPAddresses
        { get { return ipAddresses ?? (ipAddresses = new[] {"0.0.0.0"}); } set { ipAddresses = value; }}

        /// <summary>
        /// Null falls back to an empty array, and MessageString then omits 'S'.
        /// </summary>
        public string[] DanteNames { get { return danteNames ?? (danteNames = new string[] {}); } set { danteNames = value; } }

        public string MACAddress { get; set; }

        public string Description { get; set; }

        public string Location { get; set; }

        public int? MicNumber { get; set; }

        public int? FrameNumber { get; set; }

        public int? GroupNumber { get; set; }

        public bool IsOnline { get; set; }

        public DeviceTypes? Type { get; set; }

        public int? LocalID { get; set; }

        public string Model { get; set; }

        public string Version { get; set; }

        public override string DebugString
        {
            get
            {
                var outStr = new StringBuilder();
                outStr.AppendLine(DebugDivider);
                outStr.AppendLine("        DEVICE MESSAGE");
                foreach (var ip in IPAddresses)
                    outStr.AppendLine("IP Address: " + ip);
                outStr.AppendLine("MAC Address: " + MACAddress);
                outStr.AppendLine("Description: " + Description);
                outStr.AppendLine("Location: " + Location);
                outStr.AppendLine("Online: " + IsOnline);
                outStr.AppendLine("Mic Number: " + MicNumber);
                outStr.AppendLine("Frame Number: " + FrameNumber);
                outStr.AppendLine("Group Number: " + GroupNumber);
                outStr.AppendLine("Local ID: " + LocalID);

                outStr.AppendLine("Type: " + Type);
                outStr.AppendLine("Model: " + Model);
                outStr.AppendLine("Version: " + Version);
                outStr.AppendLine("Dante Names: " + string.Join(", ", DanteNames));
                // Reading MessageString here clears and rebuilds the attribute set as a side
                // effect.
                outStr.AppendLine(MessageString);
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
                // 'I' and 'O' are written on every read because the parsing constructor rejects a
                // message without them.
                AddAttribute('I', string.Join(",", IPAddresses));
                AddAttribute('M', MACAddress);
                AddAttribute('D', Description);
                AddAttribute('L', Location);
                AddAttribute('O', IsOnline.ToString());
                if (MicNumber != null) AddAttribute('N', MicNumber.ToString());
                if (FrameNumber != null) AddAttribute('F', FrameNumber.ToString());
                if (GroupNumber != null) AddAttribute('G', GroupNumber.ToString());
                if (LocalID != null) AddAttribute('A', LocalID.ToString());
                if (Type != null) AddAttribute('T', Type.ToString());
                // A null Model or Version leaves its key out, while an empty string is still
                // written.
                if (Model != null) AddAttribute('C', Model);
                if (Version != null) AddAttribute('V', Version);
                if (DanteNames?.Any() == true) AddAttribute('S', string.Join(",", DanteNames));
                return base.MessageString;
            }
        }
    }
}
