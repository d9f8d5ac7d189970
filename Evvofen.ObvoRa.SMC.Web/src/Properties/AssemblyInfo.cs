using System.Runtime.CompilerServices;

// The tests and the example host point Properties.Settings at a folder of their own.
[assembly: InternalsVisibleTo("Evvofen.ObvoRa.SMC.Web.Tests")]
[assembly: InternalsVisibleTo("Evvofen.ObvoRa.SMC.Web.Host")]
