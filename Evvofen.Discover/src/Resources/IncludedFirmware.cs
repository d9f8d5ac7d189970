// Binary resources: the IPX firmware images that LocalFirmwareSource places.
// The first commit does not hold these files and they are not made up here: the embedded
// resource IncludedFirmware.resx is empty, so each property is null until the real files are added to it.
namespace Evvofen.Discover.Resources {
    
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class IncludedFirmware {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal IncludedFirmware() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Evvofen.Discover.Resources.IncludedFirmware", typeof(IncludedFirmware).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static byte[] PelneTor_IPX_System_Release_v0x1310b571 {
            get {
                return ((byte[])(ResourceManager.GetObject("PelneTor_IPX_System_Release_v0x1310b571")));
            }
        }
        
        internal static byte[] PelneTor_IPX_Release_FS_v0x1650b893 {
            get {
                return ((byte[])(ResourceManager.GetObject("PelneTor_IPX_Release_FS_v0x1650b893")));
            }
        }
    }
}
