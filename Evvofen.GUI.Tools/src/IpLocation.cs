using System.Globalization;

namespace Evvofen.GUI.Tools
{
    /// <summary>
    /// A host (name or IP address) with an optional port, written "host" or "host:port". A
    /// missing port means the default port. Required tells whether the host must be given.
    /// </summary>
    public class IpLocation : EvvofenViewModelBase
    {
        private string _hostName;
        private int? _port;
        private IpLocation _beforeEdit;

        public IpLocation(bool required, int? defaultPort)
        {
            Required = required;
            DefaultPort = defaultPort;
        }

        public bool Required { get; }

        public int? DefaultPort { get; }

        public string HostName
        {
            get { return _hostName; }
            set { Set(() => HostName, value, ref _hostName); }
        }

        public int? Port
        {
            get { return _port; }
            set { Set(() => Port, value, ref _port); }
        }

        public override string DisplayString
        {
            get { return ToString(); }
        }

        public IpLocation Clone()
        {
            return new IpLocation(Required, DefaultPort) { HostName = HostName, Port = Port };
        }

        /// <summary>
        /// Reads "host" or "host:port"; null or blank text gives an empty location. A port that is
        /// not a number stays part of the host name.
        /// </summary>
        public static IpLocation Parse(string text, bool required, int? defaultPort)
        {
            var location = new IpLocation(required, defaultPort);
            if (string.IsNullOrWhiteSpace(text))
                return location;

            text = text.Trim();
            int colon = text.LastIndexOf(':');
            int port;
            if (colon > 0 && text.IndexOf(':') == colon
                && int.TryParse(text.Substring(colon + 1), NumberStyles.None, CultureInfo.InvariantCulture, out port))
            {
                location.HostName = text.Substring(0, colon);
                location.Port = port;
            }
            else
            {
                location.HostName = text;
            }
            return location;
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(HostName))
                return string.Empty;
            return Port.HasValue ? HostName + ":" + Port.Value.ToString(CultureInfo.InvariantCulture) : HostName;
        }

        public override void BeginEdit()
        {
            if (_beforeEdit == null) _beforeEdit = Clone();
            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            if (_beforeEdit != null)
            {
                HostName = _beforeEdit.HostName;
                Port = _beforeEdit.Port;
                _beforeEdit = null;
            }
            base.CancelEdit();
        }

        public override void EndEdit()
        {
            _beforeEdit = null;
            base.EndEdit();
        }
    }
}
