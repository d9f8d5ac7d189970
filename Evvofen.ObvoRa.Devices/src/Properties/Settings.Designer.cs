namespace Evvofen.ObvoRa.Devices.Properties {
    
    
    // The settings that TouchScreenMicDataFilePacker reads; the host's .config may override them.
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        // The version written into the packed touch-screen mic templates' version.txt.
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public string CS550TemplateFileVersion {
            get {
                return ((string)(this["CS550TemplateFileVersion"]));
            }
        }
    }
}
