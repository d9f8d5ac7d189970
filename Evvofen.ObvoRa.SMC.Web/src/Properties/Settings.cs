// The application settings Evvofen.ObvoRa.SMC.Web reads (Visual Studio's generated Settings class was not in the
// repository). Values come from web.config's <applicationSettings> section; the defaults below are
// the Windows install paths.
namespace Evvofen.ObvoRa.SMC.Web.Properties
{
    [global::System.Configuration.SettingsProvider(typeof(global::System.Configuration.LocalFileSettingsProvider))]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\vacs\gcc\")]
        public string PATH_VACSROOT
        {
            get { return ((string)(this["PATH_VACSROOT"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\vacs\config\")]
        public string PATH_VACSCONFIG
        {
            get { return ((string)(this["PATH_VACSCONFIG"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\vacs\gcc\vacs.xml")]
        public string PATH_VACSXML
        {
            get { return ((string)(this["PATH_VACSXML"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\vacs\gcc\groups.xml")]
        public string PATH_GROUPXML
        {
            get { return ((string)(this["PATH_GROUPXML"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\vacs\gcc\micconfig.xml")]
        public string PATH_MICCONFIG
        {
            get { return ((string)(this["PATH_MICCONFIG"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\vacs\gcc\micpasswords.xml")]
        public string PATH_MICPASSWORDCONFIG
        {
            get { return ((string)(this["PATH_MICPASSWORDCONFIG"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\vacs\gcc\prompts.xml")]
        public string PATH_PROMPTSXML
        {
            get { return ((string)(this["PATH_PROMPTSXML"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\vacs\gcc\lifeline.xml")]
        public string PATH_LIFELINEXML
        {
            get { return ((string)(this["PATH_LIFELINEXML"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\vacs\gcc\toneschedule.xml")]
        public string PATH_TONESCHEDULE_XML
        {
            get { return ((string)(this["PATH_TONESCHEDULE_XML"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\faultlogger\faultlogger.xml")]
        public string PATH_FAULTLOGGER_XML
        {
            get { return ((string)(this["PATH_FAULTLOGGER_XML"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\vacs\gcc\EQ\")]
        public string PATH_EQXML
        {
            get { return ((string)(this["PATH_EQXML"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\vacs\gcc\Ambient\")]
        public string PATH_AMBIENTXML
        {
            get { return ((string)(this["PATH_AMBIENTXML"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\vacs\messages\")]
        public string PATH_MESSAGES
        {
            get { return ((string)(this["PATH_MESSAGES"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\freeswitch\")]
        public string PATH_FREESWITCH
        {
            get { return ((string)(this["PATH_FREESWITCH"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\telephone\")]
        public string PATH_TELSERVICE
        {
            get { return ((string)(this["PATH_TELSERVICE"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\externals\")]
        public string PATH_EXTERNALS
        {
            get { return ((string)(this["PATH_EXTERNALS"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\update\")]
        public string PATH_UPDATEROOT
        {
            get { return ((string)(this["PATH_UPDATEROOT"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\webpages\smc\")]
        public string PATH_WEBROOT
        {
            get { return ((string)(this["PATH_WEBROOT"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\sipserver\sipserver.xml")]
        public string PathSipServerConfigXml
        {
            get { return ((string)(this["PathSipServerConfigXml"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"c:\evvofen\readme.txt")]
        public string ReadmeFile
        {
            get { return ((string)(this["ReadmeFile"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"/smc")]
        public string WebApplication_RelativeRoot
        {
            get { return ((string)(this["WebApplication_RelativeRoot"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"telephone")]
        public string TelephonePrompts_Directory
        {
            get { return ((string)(this["TelephonePrompts_Directory"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"16|8000|8k;16|16000|16k")]
        public string TelephonePrompts_Formats
        {
            get { return ((string)(this["TelephonePrompts_Formats"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string ENTRYCODE_RANGES
        {
            get { return ((string)(this["ENTRYCODE_RANGES"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string GuiRestrictionPassword
        {
            get { return ((string)(this["GuiRestrictionPassword"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string TechSupportString
        {
            get { return ((string)(this["TechSupportString"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string DefaultWaveInDevices
        {
            get { return ((string)(this["DefaultWaveInDevices"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string DefaultWaveOutDevices
        {
            get { return ((string)(this["DefaultWaveOutDevices"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"127.0.0.1")]
        public string IP_DEVICECONFIG
        {
            get { return ((string)(this["IP_DEVICECONFIG"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"3048")]
        public int PORT_DEVICECONFIG
        {
            get { return ((int)(this["PORT_DEVICECONFIG"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"http://localhost/authorization/api")]
        public string AuthorizationService_RESTPath
        {
            get { return ((string)(this["AuthorizationService_RESTPath"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool Authorization_UseRoleMaps
        {
            get { return ((bool)(this["Authorization_UseRoleMaps"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool DemoMode
        {
            get { return ((bool)(this["DemoMode"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool USE_16GROUPBUNDLES
        {
            get { return ((bool)(this["USE_16GROUPBUNDLES"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool RequireSystemNumberUniqueness
        {
            get { return ((bool)(this["RequireSystemNumberUniqueness"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"16")]
        public int Resampling_BitRate
        {
            get { return ((int)(this["Resampling_BitRate"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"22050")]
        public int Resampling_Frequency
        {
            get { return ((int)(this["Resampling_Frequency"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"0.1")]
        public double TargetLoudness
        {
            get { return ((double)(this["TargetLoudness"])); }
        }
    }
}
