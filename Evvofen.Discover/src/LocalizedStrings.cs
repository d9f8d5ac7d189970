/*
 * Exposes one ApplicationStrings resource instance, created with each LocalizedStrings object, so
 * bindings can reach localized text.
 */
namespace Evvofen.Discover
{
    public class LocalizedStrings
    {
        public LocalizedStrings()
        {
            this.ApplicationStrings = new Resources.ApplicationStrings();
        }

        public Resources.ApplicationStrings ApplicationStrings { get; }
    }
}
