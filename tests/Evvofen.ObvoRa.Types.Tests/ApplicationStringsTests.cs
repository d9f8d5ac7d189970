using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Evvofen.ObvoRa.Types.Tests
{
    public class ApplicationStringsTests
    {
        [Fact]
        public void EveryEnumDisplayName_HasAResourceString()
        {
            // Discover shows an enum member as ResourceManager.GetString(Display.Name) or Display.GetName().
            var displays = typeof(ApplicationStrings).Assembly.GetTypes().Where(t => t.IsEnum)
                .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
                .Select(f => f.GetCustomAttribute<DisplayAttribute>())
                .Where(d => d != null && d.ResourceType == typeof(ApplicationStrings))
                .ToList();
            var missing = displays.Where(d => ApplicationStrings.ResourceManager.GetString(d.Name) == null)
                .Select(d => d.Name)
                .ToList();

            Assert.Empty(missing);
            Assert.All(displays, d => Assert.False(string.IsNullOrEmpty(d.GetName()), d.Name));
            var female = typeof(Genders).GetField(nameof(Genders.Female)).GetCustomAttribute<DisplayAttribute>();
            Assert.Equal("Female", ApplicationStrings.ResourceManager.GetString(female.Name));
        }

        [Fact]
        public void TooltipProperty_ReadsItsString()
        {
            Assert.Equal("Fault Number", ApplicationStrings.ttFaultNumber);
            Assert.Same(LocalizedStrings.AppStrings, new LocalizedStrings().ApplicationStrings);
        }
    }
}
