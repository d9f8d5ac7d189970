using System.Runtime.CompilerServices;

// The tests point Properties.Settings at a temporary folder.
[assembly: InternalsVisibleTo("Evvofen.ObvoRa.SMC.Web.Tests")]
