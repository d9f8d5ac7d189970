using System;
using System.IO;
using Serilog;
using Xunit;

namespace Evvofen.ObvoRa.Logging.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void InitializeFromAppSettings_WritesAtTheConfiguredLevelAndSinks()
        {
            if (Directory.Exists("logger-tests")) Directory.Delete("logger-tests", true);

            Logger.InitializeFromAppSettings("TestProduct");
            Logger.Debug("below the minimum level");
            Logger.Info("Saved {Count} items", Logger.LogParams(3));
            // Typed as Exception, as in the callers' catch blocks: a derived static type would bind
            // to the generic Error<TLogDataType> overload instead.
            Exception ex = new InvalidOperationException("broken");
            Logger.Error(ex, "Failed");
            Log.CloseAndFlush();

            var all = File.ReadAllText("logger-tests/all.log");
            Assert.DoesNotContain("below the minimum level", all);
            Assert.Contains("Information LoggerTests.cs->InitializeFromAppSettings_WritesAtTheConfiguredLevelAndSinks(", all);
            Assert.Contains("Saved 3 items TestProduct", all);
            Assert.Contains("System.InvalidOperationException: broken", all);

            // The "error" sub-logger takes Error and above only; its template shows the details
            // that Serilog.Exceptions adds.
            var errors = File.ReadAllLines("logger-tests/error.log");
            Assert.Single(errors);
            Assert.StartsWith("Error ", errors[0]);
            Assert.Contains("System.InvalidOperationException", errors[0]);
        }
    }
}
