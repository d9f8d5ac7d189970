// Stands in for the package Serilog.Settings.AppSettings (not served by any registry): only the
// member the code calls, LoggerSettingsConfiguration.AppSettings(settingPrefix). It reads the
// "serilog:" keys of the running program's <appSettings> and applies them.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Serilog
{
    public static class AppSettingsLoggerConfigurationExtensions
    {
        /// <summary>
        /// Applies the keys "serilog:minimum-level", "serilog:using:Name" (an assembly holding
        /// sinks) and "serilog:write-to:Sink" / "serilog:write-to:Sink.argument" (a sink method
        /// on LoggerSinkConfiguration and its arguments). With a prefix, the keys are
        /// "prefix:serilog:...".
        /// </summary>
        public static LoggerConfiguration AppSettings(this LoggerSettingsConfiguration settingConfiguration, string settingPrefix = null)
        {
            if (settingConfiguration == null) throw new ArgumentNullException(nameof(settingConfiguration));
            var prefix = string.IsNullOrEmpty(settingPrefix) ? "serilog:" : settingPrefix + ":serilog:";
            var settings = ConfigurationManager.AppSettings.AllKeys
                .Where(k => k != null && k.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                .ToDictionary(k => k.Substring(prefix.Length), k => Environment.ExpandEnvironmentVariables(ConfigurationManager.AppSettings[k]));
            return settingConfiguration.Settings(new AppSettingsSettings(settings));
        }

        private class AppSettingsSettings : ILoggerSettings
        {
            private const string UsingKey = "using:";
            private const string WriteToKey = "write-to:";
            private readonly Dictionary<string, string> settings;

            public AppSettingsSettings(Dictionary<string, string> settings)
            {
                this.settings = settings;
            }

            public void Configure(LoggerConfiguration loggerConfiguration)
            {
                if (settings.TryGetValue("minimum-level", out var level))
                    loggerConfiguration.MinimumLevel.Is((LogEventLevel)Enum.Parse(typeof(LogEventLevel), level, true));

                var assemblies = new List<Assembly> { typeof(Log).Assembly };
                foreach (var name in settings.Where(s => s.Key.StartsWith(UsingKey, StringComparison.OrdinalIgnoreCase)).Select(s => s.Value))
                    assemblies.Add(Assembly.Load(new AssemblyName(name)));

                // "write-to:File.path" = "x" gives sink File with argument path = "x"; a bare
                // "write-to:Console" names a sink without arguments.
                var sinks = settings.Where(s => s.Key.StartsWith(WriteToKey, StringComparison.OrdinalIgnoreCase))
                    .Select(s => new { Parts = s.Key.Substring(WriteToKey.Length).Split(new[] { '.' }, 2), s.Value })
                    .GroupBy(s => s.Parts[0], StringComparer.OrdinalIgnoreCase);
                foreach (var sink in sinks)
                {
                    var arguments = sink.Where(s => s.Parts.Length == 2)
                        .ToDictionary(s => s.Parts[1], s => s.Value, StringComparer.OrdinalIgnoreCase);
                    var method = FindSinkMethod(assemblies, sink.Key, arguments.Keys);
                    var parameters = method.GetParameters().Skip(1)
                        .Select(p => arguments.TryGetValue(p.Name, out var value) ? ConvertTo(value, p.ParameterType) : p.DefaultValue);
                    method.Invoke(null, new object[] { loggerConfiguration.WriteTo }.Concat(parameters).ToArray());
                }
            }

            /// <summary>
            /// The extension method of that name whose parameters take every given argument and
            /// have defaults for the rest; the one with the fewest parameters wins.
            /// </summary>
            private static MethodInfo FindSinkMethod(IEnumerable<Assembly> assemblies, string name, ICollection<string> argumentNames)
            {
                var method = assemblies.Distinct()
                    .SelectMany(a => a.GetExportedTypes())
                    .Where(t => t.IsSealed && t.IsAbstract)
                    .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    .Where(m => m.Name.Equals(name, StringComparison.OrdinalIgnoreCase) && !m.IsGenericMethodDefinition)
                    .Where(m => m.GetParameters().FirstOrDefault()?.ParameterType == typeof(LoggerSinkConfiguration))
                    .Where(m => argumentNames.All(a => m.GetParameters().Skip(1).Any(p => p.Name.Equals(a, StringComparison.OrdinalIgnoreCase))))
                    .Where(m => m.GetParameters().Skip(1).All(p => p.HasDefaultValue || argumentNames.Contains(p.Name, StringComparer.OrdinalIgnoreCase)))
                    .OrderBy(m => m.GetParameters().Length)
                    .FirstOrDefault();
                if (method == null)
                    throw new InvalidOperationException("No sink method '" + name + "' takes the arguments " + string.Join(", ", argumentNames) + ".");
                return method;
            }

            private static object ConvertTo(string value, Type type)
            {
                var underlying = Nullable.GetUnderlyingType(type);
                if (underlying != null)
                    return string.IsNullOrEmpty(value) ? null : ConvertTo(value, underlying);
                if (type == typeof(string))
                    return value;
                if (type.IsEnum)
                    return Enum.Parse(type, value, true);
                if (type == typeof(TimeSpan))
                    return TimeSpan.Parse(value, CultureInfo.InvariantCulture);
                if (type == typeof(Uri))
                    return new Uri(value);
                if (type.IsInterface || type.IsAbstract)
                    // An interface argument (a formatter, say) names the type to create.
                    return Activator.CreateInstance(Type.GetType(value, true));
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
        }
    }
}
