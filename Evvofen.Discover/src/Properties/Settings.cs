// The settings the program reads and writes (the first commit lacks its Settings.settings and
// designer file); user scoped, saved per user by ApplicationSettingsBase, defaults in app.config.
namespace Evvofen.Discover.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Adapter {
            get {
                return ((string)(this["Adapter"]));
            }
            set {
                this["Adapter"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AutoUpdateLocation {
            get {
                return ((string)(this["AutoUpdateLocation"]));
            }
            set {
                this["AutoUpdateLocation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string BootPIPRangeStart {
            get {
                return ((string)(this["BootPIPRangeStart"]));
            }
            set {
                this["BootPIPRangeStart"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string BootPIPRangeStop {
            get {
                return ((string)(this["BootPIPRangeStop"]));
            }
            set {
                this["BootPIPRangeStop"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string BootPMAC2IPMapping {
            get {
                return ((string)(this["BootPMAC2IPMapping"]));
            }
            set {
                this["BootPMAC2IPMapping"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DiscoverCobranet {
            get {
                return ((bool)(this["DiscoverCobranet"]));
            }
            set {
                this["DiscoverCobranet"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DiscoverDante {
            get {
                return ((bool)(this["DiscoverDante"]));
            }
            set {
                this["DiscoverDante"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DiscoverIednet {
            get {
                return ((bool)(this["DiscoverIednet"]));
            }
            set {
                this["DiscoverIednet"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DiscoverMulticast {
            get {
                return ((bool)(this["DiscoverMulticast"]));
            }
            set {
                this["DiscoverMulticast"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Type,Model,Hostname,Version,IP,Netmask,Mac,SerialNumber,Description,Location,Status,Locate")]
        public string DisplayedColumns {
            get {
                return ((string)(this["DisplayedColumns"]));
            }
            set {
                this["DisplayedColumns"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EnableBootP {
            get {
                return ((bool)(this["EnableBootP"]));
            }
            set {
                this["EnableBootP"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public int IPXConnectionBatchSize {
            get {
                return ((int)(this["IPXConnectionBatchSize"]));
            }
            set {
                this["IPXConnectionBatchSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public int IPXConnectionTimeoutSeconds {
            get {
                return ((int)(this["IPXConnectionTimeoutSeconds"]));
            }
            set {
                this["IPXConnectionTimeoutSeconds"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public int MaxFirmwareUpdateThreads {
            get {
                return ((int)(this["MaxFirmwareUpdateThreads"]));
            }
            set {
                this["MaxFirmwareUpdateThreads"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5000")]
        public int PollTimer_MS {
            get {
                return ((int)(this["PollTimer_MS"]));
            }
            set {
                this["PollTimer_MS"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TryInvalidNameForIPX {
            get {
                return ((bool)(this["TryInvalidNameForIPX"]));
            }
            set {
                this["TryInvalidNameForIPX"] = value;
            }
        }
    }
}
