// The first commit lacks GuiStrings.resx; each string holds its key's words (with its format
// arguments) until the real texts are known.
namespace Evvofen.GUI.Tools {
    using System.Globalization;
    using System.Resources;

    public class GuiStrings {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager {
            get {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Evvofen.GUI.Tools.GuiStrings", typeof(GuiStrings).Assembly);
                return resourceMan;
            }
        }

        public static CultureInfo Culture { get; set; }

        public static string ErrorParams_AllMustBeValid {
            get { return ResourceManager.GetString("ErrorParams_AllMustBeValid", Culture); }
        }

        public static string ErrorParams_Unique {
            get { return ResourceManager.GetString("ErrorParams_Unique", Culture); }
        }

        public static string HideAdvancedProperties {
            get { return ResourceManager.GetString("HideAdvancedProperties", Culture); }
        }

        public static string ShowAdvancedProperties {
            get { return ResourceManager.GetString("ShowAdvancedProperties", Culture); }
        }

        public static string ErrorParams_UniqueParentAndCollection {
            get { return ResourceManager.GetString("ErrorParams_UniqueParentAndCollection", Culture); }
        }
    }
}
