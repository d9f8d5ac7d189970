// Binary resources: the Dante Control and Monitoring installer and the Dante Service package that DanteServiceHelper installs.
// The first commit does not hold these files and they are not made up here: the embedded
// resource RequiredSoftware.resx is empty, so each property is null until the real files are added to it.
namespace Evvofen.Discover.Resources {
    
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class RequiredSoftware {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal RequiredSoftware() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Evvofen.Discover.Resources.RequiredSoftware", typeof(RequiredSoftware).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static byte[] PelneTorConmonBundle {
            get {
                return ((byte[])(ResourceManager.GetObject("PelneTorConmonBundle")));
            }
        }
        
        internal static byte[] DanteService {
            get {
                return ((byte[])(ResourceManager.GetObject("DanteService")));
            }
        }
    }
}
