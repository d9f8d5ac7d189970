namespace Evvofen.ObvoRa.Types {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   The half of ApplicationStrings that the first commit lacked (ResourceManager, Culture,
    ///   and the controller-type keys 033 reads); the strings are in ApplicationStrings.resx.
    /// </summary>
    public partial class ApplicationStrings {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ApplicationStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Evvofen.ObvoRa.Types.ApplicationStrings", typeof(ApplicationStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string vACS {
            get {
                return ResourceManager.GetString("vACS", resourceCulture);
            }
        }
        
        public static string vACSLifeline {
            get {
                return ResourceManager.GetString("vACSLifeline", resourceCulture);
            }
        }
        
        public static string ACS {
            get {
                return ResourceManager.GetString("ACS", resourceCulture);
            }
        }
        
        public static string ACSLifeline {
            get {
                return ResourceManager.GetString("ACSLifeline", resourceCulture);
            }
        }
        
        public static string Remote800 {
            get {
                return ResourceManager.GetString("Remote800", resourceCulture);
            }
        }
        
        public static string EN5400Series {
            get {
                return ResourceManager.GetString("EN5400Series", resourceCulture);
            }
        }
    }
}
