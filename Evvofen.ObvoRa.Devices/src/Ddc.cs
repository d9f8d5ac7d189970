/*
 * Represents a display driver controller found by device discovery, holding the screens it drives
 * and sending their layout and message lists to the unit as XML. Parse builds an instance and its
 * VisScreens from a discovery reply. LoadMessages then attaches messages to those screens from a
 * messagelist document. Save serializes the device, its screens, alert images and messages, and
 * transmits them to the device IP. Network settings are not pushed to the device: the IP and
 * subnet setters do nothing, while name, location and gateway are only kept on this object.
 */
#pragma warning disable CA2007 // Consider calling ConfigureAwait on the awaited task

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Linq;

using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Logging;

using Evvofen.Garrinor.Messages;
using static Evvofen.Garrinor.Messages.Objects.General;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;

namespace Evvofen.ObvoRa.Devices
{
    /// <summary>
    /// Display Drivers Manager ID
    /// </summary>
    public class Ddc : Abstract.IednetDevice, IVirtualDevice
    {
        /// <summary>
        /// Gets a list of VisScreens this DDC manages.
        /// </summary>
        public Collection<VisScreen> VisScreens { get; } = new Collection<VisScreen>();

        /// <summary>
        /// Gets or sets time to wait for the screen to render a web page.
        /// </summary>
        /// <value>
        /// The HTML timeout ms.
        /// </value>
        public int HtmlTimeoutMS { get; set; } = 30000;
        /// <summary>
        /// Gets or sets the blackout time MS.
        /// </summary>
        /// <value>
        /// The blackout time MS.
        /// </value>
        public int BlackoutTimeMS { get; set; } = 60000;
        /// <summary>
        /// Gets or sets the maximum dhtml wait ms.
        /// </summary>
        /// <value>
        /// The maximum dhtml wait ms.
        /// </value>
        public int MaxDhtmlWaitMS { get; set; } = 120000;

        /// <summary>
        /// Not used but required for resolving the interface
        /// </summary>
        int IVirtualDevice.UniqueID { get { return 999; } set { } }

        /// <summary>
        /// Gets the system type identifier.
        /// </summary>
        public override SystemTypes SystemTypeID => SystemTypes.Ddc;

        /// <summary>
        /// Parses the specified information received by the device discovery.
        /// </summary>
        /// <param name="iP">The i p.</param>
        /// <param name="message">The message.</param>
        public static Ddc Parse(IPAddress iP, string message)
        {
            // Keys are found case-insensitively by searching an upper-cased copy, but the value is
            // cut from the original message, so its case is kept. The value runs from just after
            // the key up to the next ';'. If the key is absent, IndexOf gives -1, pos becomes the
            // key length minus one, and the check yields an empty string.
            var pos = message.ToUpper().IndexOf("DESC=", System.StringComparison.Ordinal) + "DESC=".Length;
            // The value must be followed by a ';', otherwise the length passed to Substring is
            // negative and it throws.
            var desc = pos >= "DESC=".Length ? message.Substring(pos, message.IndexOf(';', pos) - pos) : string.Empty;

            pos = message.ToUpper().IndexOf("LOCATION=", System.StringComparison.Ordinal) + "LOCATION=".Length;
            var location = pos > ("LOCATION=".Length) ? message.Substring(pos, message.IndexOf(';', pos) - pos) : string.Empty;

            pos = message.ToUpper().IndexOf("SIGN=", System.StringComparison.Ordinal) + "SIGN=".Length;
            var sign = pos > ("SIGN=".Length) ? message.Substring(pos, message.IndexOf(';', pos) - pos) : string.Empty;

            pos = message.ToUpper().IndexOf("ZONE=", System.StringComparison.Ordinal) + "ZONE=".Length;
            var zone = pos > ("ZONE=".Length) ? message.Substring(pos, message.IndexOf(';', pos) - pos) : string.Empty;

            pos = message.ToUpper().IndexOf("DISPLAY=", System.StringComparison.Ordinal) + "DISPLAY=".Length;
            var display = pos > ("DISPLAY=".Length) ? message.Substring(pos, message.IndexOf(';', pos) - pos) : string.Empty;

            // The three lists are comma-separated and read by position, so the nth zone, sign and
            // display make up one screen. For example, ZONE=1,2;SIGN=3,4;DISPLAY=5,6; yields
            // screens (zone 1, sign 3, display 5) and (zone 2, sign 4, display 6).
            var zones = zone.Split(',');
            var signs = sign.Split(',');
            var displays = display.Split(',');

            var ddc = new Ddc
                      {
                          IP = iP,
                          Name = desc,
                          Location = location
                      };

            // The zone count alone sets how many screens are created, so SIGN and DISPLAY need at
            // least as many entries, and every entry must parse as an integer, or the indexing or
            // int.Parse throws. An empty ZONE value splits into one empty entry, not zero entries.
            for (var index = 0; index < zones.Length; index++)
            {
                var screen = new VisScreen();

                ddc.VisScreens.Add(screen);

                screen.DisplayID = int.Parse(displays[index]);
                screen.SignID = int.Parse(signs[index]);
                screen.ZoneID = int.Parse(zones[index]);
            }

            return ddc;
        }

        /// <summary>
        /// Loads the screen messages from the supplied xml document.
        /// </summary>
        /// <param name="messagelist">The messagelist.</param>
        /// <exception cref="FormatException">XML element messagelist is not root element</exception>
        public void LoadMessages(XElement messagelist)
        {
            // Only a root named messagelist is accepted; the string converts to an XName with no
            // namespace, so a namespaced root is also rejected.
            if (messagelist.Name != "messagelist")
            {
                throw new FormatException("XML element messagelist is not root element");
            }

            foreach (var element in messagelist.Elements("screen"))
            {
                // zoneid and signid must both be present and integral, since the explicit int
                // conversion of an XAttribute throws on a missing attribute or a non-numeric
                // value.
                var zoneid = (int)element.Attribute("zoneid");
                var signid = (int)element.Attribute("signid");
                // Screens are matched on the zone and sign pair. A screen element with no match is
                // skipped, and SingleOrDefault throws if two VisScreens share the same pair.
                var screen = VisScreens.SingleOrDefault(a => a.ZoneID == zoneid && a.SignID == signid);

                if (screen == null)
                {
                    continue;
                }

                // Messages are added in ascending order of their id attribute, not in document
                // order, so the one-based index later written by Save follows that order.
                foreach (var message in element.Elements("message").OrderBy(a => (int)a.Attribute("id")))
                {
                    var format = message.Attribute("format");

                    // A message without a format attribute is dropped; the other four attributes
                    // are required and cast the same way as zoneid.
                    if (format == null)
                    {
                        continue;
                    }

                    // Format text is matched to the enum ignoring case, and Content takes the
                    // element's whole text.
                    var item = new ScreenMessage
                    {
                        RefreshRate = (int)message.Attribute("refreshrate"),
                        HoldTime = (int)message.Attribute("holdtime"),
                        Priority = (int)message.Attribute("priority"),
                        Count = (int)message.Attribute("count"),
                        Format = (ScreenMessage.MessageFormats)Enum.Parse(typeof(ScreenMessage.MessageFormats), format.Value, true),
                        Content = message.Value
                    };

                    // Messages are appended to whatever the screen already holds, and nothing is
                    // cleared first, so loading the same document twice adds each message twice.
                    screen.Messages.Add(item);
                }
            }
        }

        /// <summary>
        /// Saves the current object.
        /// </summary>
        public void Save()
        {
            // The root is named device, and top-level settings become child elements that carry a
            // value attribute.
            var xmldoc = new XElement("device");

            xmldoc.Add(new XElement("Type", new XAttribute("value", "Display")));
            // A null location or name is written as an empty string, so the attribute is still
            // emitted.
            xmldoc.Add(new XElement("Location", new XAttribute("value", Location ?? string.Empty)));
            xmldoc.Add(new XElement("Desc", new XAttribute("value", Name ?? string.Empty)));
            xmldoc.Add(new XElement("IP", new XAttribute("value", IP)));

            var screens = new XElement("VisScreens");
            xmldoc.Add(screens);

            foreach (var visScreen in VisScreens)
            {
                var screen = new XElement("VisScreen",
                    new XAttribute("DisplayID", visScreen.DisplayID),
                    new XAttribute("ZoneID", visScreen.ZoneID),
                    new XAttribute("SignID", visScreen.SignID));

                // Geometry goes in as attributes on the same VisScreen element, after its three
                // IDs.
                screen.Add(new XAttribute("Top", visScreen.Top));
                screen.Add(new XAttribute("Left", visScreen.Left));
                screen.Add(new XAttribute("Width", visScreen.Width));
                screen.Add(new XAttribute("Height", visScreen.Height));

                screens.Add(screen);

                foreach (var imagepath in visScreen.ImagePaths)
                {
                    var itemnode = new XElement("AlertImageEntry");
                    // CategoryID is the entry's one-based position in ImagePaths. IndexOf returns
                    // the first match, so an entry listed twice gets the earlier number.
                    itemnode.Add(new XAttribute("CategoryID", (visScreen.ImagePaths.IndexOf(imagepath) + 1)));

                    // ImageID and ImagePath are each optional, so an entry may carry only its
                    // CategoryID.
                    if (imagepath.ID != null)
                    {
                        itemnode.Add(new XAttribute("ImageID", imagepath.ID));
                    }

                    if (!string.IsNullOrWhiteSpace(imagepath.Path))
                    {
                        itemnode.Add(new XAttribute("ImagePath", imagepath.Path));
                    }

                    screen.Add(itemnode);
                }

                foreach (var message in visScreen.Messages)
                {
                    // Message IDs are the one-based list position. Count and Priority fall back to
                    // 1 when unset, and Format is written in upper case.
                    screen.Add(new XElement("VisScreenMessage",
                        new XAttribute("ID", (visScreen.Messages.IndexOf(message) + 1)),
                        new XElement("Format", new XAttribute("value", message.Format.ToString().ToUpper())),
                        new XElement("Count", new XAttribute("value", message.Count ?? 1)),
                        new XElement("Priority", new XAttribute("value", message.Priority ?? 1)),
                        new XElement("HoldTime", new XAttribute("value", message.HoldTime.ToString())),
                        new XElement("RefreshRate", new XAttribute("value", message.RefreshRate.ToString())),
                        new XElement("URL", new XAttribute("value", message.Content))));
                }
            }

            // The full XML is logged at verbose level before it is sent.
            Logger.Verbose("Sending XML to device {ip} xml: {xml}", Logger.LogParams(IP, xmldoc));

            // The whole document goes to the device IP in a single send, with this device passed
            // along.
            TransmitXml.Send(IP.ToString(), xmldoc.ToString(), this);
        }

        /// <inheritdoc />
        public override Task SetIPAsync(IPAddress ip)
        {
            // Accepts the call and changes nothing; the IP on this object is the one set by Parse.
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public override Task SetIPAsync(IPAddress ip, IPAddress subnetMask)
        {
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public override async Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
        {
            // Runs the three setters in order; since the IP and subnet setters do nothing, only
            // the gateway ends up stored.
            await SetIPAsync(ip).ConfigureAwait(false);
            await SetSubnetMaskAsync(subnetMask).ConfigureAwait(false);
            await SetGatewayAsync(gateway).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public override Task SetSubnetMaskAsync(IPAddress subnetMask)
        {
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public override Task<IPAddress> GetSubnetMaskAsync()
        {
            // No subnet mask is tracked, so callers receive null.
            return Task.FromResult<IPAddress>(null);
        }

        /// <inheritdoc />
        public override Task<string> GetMacAsync()
        {
            return Task.FromResult(Mac);
        }

        /// <inheritdoc />
        public override Task<string> GetLocationAsync()
        {
            return Task.FromResult(Location);
        }

        /// <inheritdoc />
        public override Task SetLocationAsync(string location)
        {
            // Stored on this object only; Save is what carries Location and Name to the device, as
            // the Location and Desc elements.
            Location = location;

            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public override Task<string> GetNameAsync()
        {
            return Task.FromResult(Name);
        }

        /// <inheritdoc />
        public override Task SetNameAsync(string name)
        {
            Name = name;
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public override Task SetGatewayAsync(IPAddress gateway)
        {
            // Kept on this object only; Save does not include the gateway in the XML.
            Gateway = gateway;
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public override Task<IPAddress> GetGatewayAsync()
        {
            return Task.FromResult(Gateway);
        }

    }
}
