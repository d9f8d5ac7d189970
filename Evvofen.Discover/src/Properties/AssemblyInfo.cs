using System.Reflection;
using System.Runtime.CompilerServices;

// The program's version: shown in the title (AppVersion) and compared with the releases at the
// update location.
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: AssemblyInformationalVersion("1.0.0")]

// The headless tests set the program's settings (Properties.Settings is internal).
[assembly: InternalsVisibleTo("Evvofen.Discover.Tests")]
