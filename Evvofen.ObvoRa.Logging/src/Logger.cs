using Microsoft.Extensions.Configuration;
using Serilog;
using Serilog.Context;
using Serilog.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Logging
{
    /// <summary>
    /// Logging service - must start calling InititalizeFromAppSettings() first before any other method to configure Serilog.
    /// See this for more info: https://github.com/serilog/serilog-settings-appsettings
    /// </summary>
    public static class Logger
    {
        #region Private variables

        /// <summary>
        /// Maps a full caller file path to its bare file name. It is filled lazily by GetFileName
        /// and never pruned.
        /// </summary>
        private static readonly Dictionary<string, string> Cache = new Dictionary<string, string>();

        #endregion Private variables

        #region Public constants

        /// <summary>
        /// Name of the log-context property that carries the data category in the generic
        /// overloads.
        /// </summary>
        public const string LogDataType = "LogDataType";

        #endregion Public constants

        #region Properties

        private static Action<string, string, Exception> ErrorHandler { get; set; }

        #endregion Properties

        #region Private functions

        /// <summary>
        /// Parse provided fully qualified filepath to extract just the file name portion.
        /// Cache the result in an in memory dictionary so that the work is only done once for each file
        /// (so that it is fast to call this for each log statement at runtime when the logger is enabled for Debug)
        /// </summary>
        private static string GetFileName(string filePath)
        {
            // Dictionary keys cannot be null, so a missing path is cached under the empty string.
            filePath ??= string.Empty;

            lock (Cache)
                if (Cache.ContainsKey(filePath))
                    return Cache[filePath];

            // Both separators are split so Windows and Unix paths work alike. For example,
            // "C:\src\App\Foo.cs" and "/src/App/Foo.cs" both give "Foo.cs". A path ending in a
            // separator gives "".
            var fileName = filePath.Split('/', '\\').Last();
            lock (Cache)
                Cache[filePath] = fileName;
            return fileName;
        }

        #endregion Private functions

        #region Public functions

        /// <summary>
        /// Load the logger configuration from the .config file using configurable levels
        /// https://github.com/serilog/serilog-settings-appsettings
        ///
        /// The provided errorHandler will be invoked each time something is called with LogMethodAsync with the provided FilePath, Memername, exception
        /// </summary>
        public static void InitializeFromAppSettings(string productName, Action<string /* filePath */, string /* procedureName */, Exception> errorHandler = null,
            Func<LoggerConfiguration, LoggerConfiguration> configurer = null)
        {
            // Each initialize call replaces the handler used by the LogMethod wrappers. Passing
            // null clears any earlier handler.
            ErrorHandler = errorHandler;

            //https://github.com/serilog/serilog-enrichers-thread
            //https://github.com/RehanSaeed/Serilog.Exceptions
            var loggingConfig = new LoggerConfiguration()
                .ReadFrom.AppSettings()
                .Enrich.WithThreadId()
                .Enrich.FromLogContext()
                .Enrich.WithExceptionDetails()
                .Enrich.WithProperty("ProductName", productName);

            // The configurer gets the configuration after settings and enrichers are applied, and
            // its returned instance replaces it. It can add sinks or overrides but must return a
            // configuration, not null.
            if (configurer != null)
                loggingConfig = configurer(loggingConfig);

            // Each sub-logger reads its own sinks from the settings under its prefix ("fatal",
            // "error" and so on). The filters are cumulative: an Error event passes the error,
            // warning, info, debug and verbose sub-loggers, as well as the fatal filter only if it
            // is Fatal. These sub-loggers are added after the configurer runs, so a configurer
            // cannot remove them.
            Log.Logger = loggingConfig
                .WriteTo.Logger(lcLocal => lcLocal.Filter.ByIncludingOnly(logEvent => logEvent.Level >= Serilog.Events.LogEventLevel.Fatal).ReadFrom.AppSettings("fatal"))
                .WriteTo.Logger(lcLocal => lcLocal.Filter.ByIncludingOnly(logEvent => logEvent.Level >= Serilog.Events.LogEventLevel.Error).ReadFrom.AppSettings("error"))
                .WriteTo.Logger(lcLocal => lcLocal.Filter.ByIncludingOnly(logEvent => logEvent.Level >= Serilog.Events.LogEventLevel.Warning).ReadFrom.AppSettings("warning"))
                .WriteTo.Logger(lcLocal => lcLocal.Filter.ByIncludingOnly(logEvent => logEvent.Level >= Serilog.Events.LogEventLevel.Information).ReadFrom.AppSettings("info"))
                .WriteTo.Logger(lcLocal => lcLocal.Filter.ByIncludingOnly(logEvent => logEvent.Level >= Serilog.Events.LogEventLevel.Debug).ReadFrom.AppSettings("debug"))
                .WriteTo.Logger(lcLocal => lcLocal.Filter.ByIncludingOnly(logEvent => logEvent.Level >= Serilog.Events.LogEventLevel.Verbose).ReadFrom.AppSettings("verbose"))
                .CreateLogger();
        }

        /// <summary>
        /// Turn on the logging framework based on the configuration within any appsettings.json file provided within the context of the executing project.
        ///
        /// https://github.com/serilog/serilog-settings-appsettings
        ///
        /// The provided errorHandler will be invoked each time something is called with LogMethodAsync with the provided FilePath, Memername, exception
        /// </summary>
        public static void InitializeFromConfiguration(string productName, Action<string /* filePath */, string /* procedureName */, Exception> errorHandler = null,
            Func<LoggerConfiguration, LoggerConfiguration> configurer = null)
        {
            ErrorHandler = errorHandler;

            //https://github.com/serilog/serilog-enrichers-thread
            var configurationBuilder = new Microsoft.Extensions.Configuration.ConfigurationBuilder();
            // The file is optional and not reloaded on change. When appsettings.json is missing,
            // the configuration is empty and only the enrichers and the configurer take effect.
            configurationBuilder.AddJsonFile("appsettings.json", true, false);
            var configurationRoot = configurationBuilder.Build();

            var loggingConfig = new LoggerConfiguration()
                .ReadFrom.Configuration(configurationRoot, "Serilog")
                .Enrich.WithThreadId()
                .Enrich.FromLogContext()
                .Enrich.WithExceptionDetails()
                .Enrich.WithProperty("ProductName", productName);

            if (configurer != null)
                loggingConfig = configurer(loggingConfig);

            Log.Logger = loggingConfig.CreateLogger();
        }

        /// <summary>
        /// Set logging meta and use the provided logger (logger will need to be initialized with rolling to files etc...
        ///
        /// The provided errorHandler will be invoked each time something is called with LogMethodAsync with the provided FilePath, Memername, exception
        /// </summary>
        public static void InitializeWith(Func<ILogger> logger, Action<string /* filePath */, string /* procedureName */, Exception> errorHandler = null)
        {
            ErrorHandler = errorHandler;
            // The factory is invoked once here. Later log calls all go through the logger it
            // returns.
            Log.Logger = logger?.Invoke();
        }

        /// <summary>
        /// Helper function to place data into a valid type required for structured logging
        /// </summary>
        public static object[] LogParams(params object[] data)
        {
            // The params keyword lets callers list values inline. They arrive as the object[] that
            // the data parameters expect.
            return data;
        }

        /// <summary>
        /// Log an error without preamble
        /// </summary>
        /// <param name="ex">Required - The exception that occurred</param>
        public static void Exception(Exception ex, [CallerFilePath] string filePath = null)
        {
            try
            {
                // The location is taken from the exception's own stack trace, with file and line
                // info where symbols exist, not from the call site. The filePath parameter is not
                // used.
                var stackTrace = new StackTrace(ex, true);

                //Pop the stack trace along to the first method that is not logger.cs
                int stackFrameCount = 0;
                StackFrame stackFrame = stackTrace.GetFrame(stackFrameCount);
                // Walk past frames whose source file name contains "logger.cs" (case-insensitive),
                // so the location reported is the first frame outside this file. A frame with no
                // file information returns null, which ends the loop, as does running past the
                // last frame.
                while (stackFrame?.GetFileName()?.ToLower().Contains(@"logger.cs") ?? false)
                {
                    stackFrameCount++;
                    stackFrame = stackTrace.GetFrame(stackFrameCount);
                }

                // Every location value is null-propagated, so a trace with no frames still logs
                // the exception, only with empty location properties.
                Log.Logger.Error(ex, "Exception in {FilePath}->{MemberName}({LineNumber},{ColumnNumber})",
                        GetFileName(stackFrame?.GetFileName()), stackFrame?.GetMethod().Name, stackFrame?.GetFileLineNumber(), stackFrame?.GetFileColumnNumber()
                    );
            }
            catch (Exception ex2)
            {
                // Failures inside the logger are never passed back to the caller. They only reach
                // the console, so a logging call cannot break the code being logged.
                System.Console.WriteLine("Error in logger: " + ex2.Message);
            }
        }

        /// <summary>
        /// Log a message (with an exception if given) at Error level
        /// </summary>
        /// <param name="message">Required - The error message to log</param>
        /// <param name="filePath">No need to pass these - Set by compiler automatically</param>
        /// <param name="memberName">No need to pass these - Set by compiler automatically</param>
        /// <param name="lineNumber">No need to pass these - Set by compiler automatically</param>
        public static void Error(string message, object[] data = null, [CallerFilePath] string filePath = null, [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            try
            {
                // The message is appended after a fixed four-part prefix. The three caller values
                // fill the first three placeholders, so data fills the message's own placeholders
                // in order. For example, Info("Saved {Count}", LogParams(3)) sends [fileName,
                // memberName, lineNumber, 3], and {Count} gets 3.
                Log.Logger.Error("{FilePath}->{MemberName}({LineNumber}): " + message,
                    new object[] { GetFileName(filePath), memberName ?? string.Empty, lineNumber }.Concat(data ?? new object[] { }).ToArray());
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error in logger: " + ex.Message);
            }
        }

        /// <summary>
        /// Log a message (with an exception if given) at Error level
        /// </summary>
        /// <param name="ex">Required - The exception that occurred</param>
        /// <param name="message">Optional - An additional message to log an error</param>
        /// <param name="filePath">No need to pass these - Set by compiler automatically</param>
        /// <param name="memberName">No need to pass these - Set by compiler automatically</param>
        /// <param name="lineNumber">No need to pass these - Set by compiler automatically</param>
        public static void Error(Exception ex, string message = null, object[] data = null, [CallerFilePath] string filePath = null, [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            try
            {
                Log.Logger.Error(ex, "{FilePath}->{MemberName}({LineNumber}): " + message,
                    new object[] { GetFileName(filePath), memberName ?? string.Empty, lineNumber }.Concat(data ?? new object[] { }).ToArray());
            }
            catch (Exception ex2)
            {
                System.Console.WriteLine("Error in logger: " + ex2.Message);
            }
        }

        /// <summary>
        /// Log a message at Warning level
        /// </summary>
        /// <param name="message">Required - The warning message to log</param>
        /// <param name="filePath">No need to pass these - Set by compiler automatically</param>
        /// <param name="memberName">No need to pass these - Set by compiler automatically</param>
        /// <param name="lineNumber">No need to pass these - Set by compiler automatically</param>
        public static void Warning(string message, object[] data = null, [CallerFilePath] string filePath = null, [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            try
            {
                Log.Logger.Warning("{FilePath}->{MemberName}({LineNumber}): " + message,
                    new object[] { GetFileName(filePath), memberName ?? string.Empty, lineNumber }.Concat(data ?? new object[] { }).ToArray());
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error in logger: " + ex.Message);
            }
        }

        /// <summary>
        /// Log a message (with an exception if given) at Warning level
        /// </summary>
        /// <param name="ex">Required - The exception that occurred</param>
        /// <param name="message">Required - A warning message to log</param>
        /// <param name="filePath">No need to pass these - Set by compiler automatically</param>
        /// <param name="memberName">No need to pass these - Set by compiler automatically</param>
        /// <param name="lineNumber">No need to pass these - Set by compiler automatically</param>
        public static void Warning(Exception ex, string message, object[] data = null, [CallerFilePath] string filePath = null, [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            try
            {
                Log.Logger.Warning(ex, "{FilePath}->{MemberName}({LineNumber}): " + message,
                    new object[] { GetFileName(filePath), memberName ?? string.Empty, lineNumber }.Concat(data ?? new object[] { }).ToArray());
            }
            catch (Exception ex2)
            {
                System.Console.WriteLine("Error in logger: " + ex2.Message);
            }
        }

        /// <summary>
        /// Log a message at Debug level
        /// </summary>
        /// <param name="message">Required - The debug message to log</param>
        /// <param name="filePath">No need to pass these - Set by compiler automatically</param>
        /// <param name="memberName">No need to pass these - Set by compiler automatically</param>
        /// <param name="lineNumber">No need to pass these - Set by compiler automatically</param>
        public static void Debug(string message, object[] data = null, [CallerFilePath] string filePath = null, [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            try
            {
                object[] logData = new object[] { GetFileName(filePath), memberName ?? string.Empty, lineNumber };
                // Data is appended only when non-empty. The arguments are the same as in the other
                // levels, which append an empty array when data is null.
                if (data?.Any() ?? false)
                    logData = logData.Concat(data).ToArray();

                Log.Logger.Debug("{FilePath}->{MemberName}({LineNumber}): " + message, logData);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error in logger: " + ex.Message);
            }
        }

        /// <summary>
        /// Log a message at Info level
        /// </summary>
        /// <param name="message">Required - The info message to log</param>
        /// <param name="filePath">No need to pass these - Set by compiler automatically</param>
        /// <param name="memberName">No need to pass these - Set by compiler automatically</param>
        /// <param name="lineNumber">No need to pass these - Set by compiler automatically</param>
        public static void Info(string message, object[] data = null, [CallerFilePath] string filePath = null, [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            try
            {
                Log.Logger.Information("{FilePath}->{MemberName}({LineNumber}): " + message,
                    new object[] { GetFileName(filePath), memberName ?? string.Empty, lineNumber }.Concat(data ?? new object[] { }).ToArray());
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error in logger: " + ex.Message);
            }
        }

        /// <summary>
        /// Log a message at Verbose level
        /// </summary>
        /// <param name="message">Required - The verbose message to log</param>
        /// <param name="filePath">No need to pass these - Set by compiler automatically</param>
        /// <param name="memberName">No need to pass these - Set by compiler automatically</param>
        /// <param name="lineNumber">No need to pass these - Set by compiler automatically</param>
        public static void Verbose(string message, object[] data = null, [CallerFilePath] string filePath = null, [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            try
            {
                Log.Logger.Verbose("{FilePath}->{MemberName}({LineNumber}): " + message,
                    new object[] { GetFileName(filePath), memberName ?? string.Empty, lineNumber }.Concat(data ?? new object[] { }).ToArray());
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error in logger: " + ex.Message);
            }
        }

        /// <summary>
        /// Log a message with critical priority
        /// </summary>
        /// <param name="message">Required - The critical message to log</param>
        /// <param name="filePath">No need to pass these - Set by compiler automatically</param>
        /// <param name="memberName">No need to pass these - Set by compiler automatically</param>
        /// <param name="lineNumber">No need to pass these - Set by compiler automatically</param>
        public static void Critical(string message, object[] data = null, [CallerFilePath] string filePath = null, [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            try
            {
                Log.Logger.Fatal("{FilePath}->{MemberName}({LineNumber}): " + message,
                    new object[] { GetFileName(filePath), memberName ?? string.Empty, lineNumber }.Concat(data ?? new object[] { }).ToArray());
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error in logger: " + ex.Message);
            }
        }

        /// <summary>
        /// Log an error with critical priority
        /// </summary>
        /// <param name="message">Required - The critical message to log</param>
        /// <param name="filePath">No need to pass these - Set by compiler automatically</param>
        /// <param name="memberName">No need to pass these - Set by compiler automatically</param>
        /// <param name="lineNumber">No need to pass these - Set by compiler automatically</param>
        public static void Critical(Exception ex, string message, object[] data = null, [CallerFilePath] string filePath = null, [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            try
            {
                Log.Logger.Fatal(ex, "{FilePath}->{MemberName}({LineNumber}): " + message,
                    new object[] { GetFileName(filePath), memberName ?? string.Empty, lineNumber }.Concat(data ?? new object[] { }).ToArray());
            }
            catch (Exception ex2)
            {
                System.Console.WriteLine("Error in logger: " + ex2.Message);
            }
        }

        /// <summary>
        /// Any type can serve as the category. It is pushed as a context property, so it appears on
        /// the event only when the logger enriches from the log context, which the initialize
        /// methods configure.
        /// </summary>
        public static void Exception<TLogDataType>(TLogDataType logDataType, Exception ex)
        {
            // The using declaration disposes at the end of the method. The category property is
            // therefore attached only to events written inside this call, and the outer context is
            // restored afterwards.
            using var _ = LogContext.PushProperty(LogDataType, logDataType);
            Exception(ex);
        }

        public static void Error<TLogDataType>(TLogDataType logDataType, string message, object[] data = null,
            [CallerFilePath] string filePath = null, [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            using var _ = LogContext.PushProperty(LogDataType, logDataType);
            // Caller info is passed on explicitly. Otherwise the inner call would record this
            // wrapper's file, member and line instead of the original caller's.
            Error(message, data, filePath, memberName, lineNumber);
        }

        public static void Error<TLogDataType>(TLogDataType logDataType, Exception ex, string message = null, object[] data = null,
            [CallerFilePath] string filePath = null, [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            using var _ = LogContext.PushProperty(LogDataType, logDataType);
            Error(ex, message, data, filePath, memberName, lineNumber);
        }

        public static void Warning<TLogDataType>(TLogDataType logDataType, string message, object[] data = null, [CallerFilePath] string filePath = null,
            [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            using var _ = LogContext.PushProperty(LogDataType, logDataType);
            Warning(message, data, filePath, memberName, lineNumber);
        }

        public static void Warning<TLogDataType>(TLogDataType logDataType, Exception ex, string message, object[] data = null, [CallerFilePath] string filePath = null,
            [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            using var _ = LogContext.PushProperty(LogDataType, logDataType);
            Warning(ex, message, data, filePath, memberName, lineNumber);
        }

        public static void Debug<TLogDataType>(TLogDataType logDataType, string message, object[] data = null, [CallerFilePath] string filePath = null,
            [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            using var _ = LogContext.PushProperty(LogDataType, logDataType);
            Debug(message, data, filePath, memberName, lineNumber);
        }

        public static void Info<TLogDataType>(TLogDataType logDataType, string message, object[] data = null,
            [CallerFilePath] string filePath = null, [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            using var _ = LogContext.PushProperty(LogDataType, logDataType);
            Info(message, data, filePath, memberName, lineNumber);
        }

        public static void Verbose<TLogDataType>(TLogDataType logDataType, string message, object[] data = null, [CallerFilePath] string filePath = null,
            [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            using var _ = LogContext.PushProperty(LogDataType, logDataType);
            Verbose(message, data, filePath, memberName, lineNumber);
        }

        public static void Critical<TLogDataType>(TLogDataType logDataType, string message, object[] data = null, [CallerFilePath] string filePath = null,
            [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            using var _ = LogContext.PushProperty(LogDataType, logDataType);
            Critical(message, data, filePath, memberName, lineNumber);
        }

        public static void Critical<TLogDataType>(TLogDataType logDataType, Exception ex, string message, object[] data = null, [CallerFilePath] string filePath = null,
            [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0)
        {
            using var _ = LogContext.PushProperty(LogDataType, logDataType);
            Critical(ex, message, data, filePath, memberName, lineNumber);
        }

        /// <summary>
        /// Decorator for a standard method that will log the entry and exit of the method,
        /// and log any exceptions that occur, with or without rethrowing them.
        /// Set the <code>throwException</code> parameter to false to log and whallow the raised exceptions.
        /// </summary>
        /// <param name="method">The method to decaorate (can be an action, or some kind of lambda or similar</param>
        /// <param name="throwException">Whether to rethrow the exception after it is logged.</param>
        /// <param name="filePath">Don't set this parameter!</param>
        /// <param name="procedureName">Don't set this parameter!</param>
        public static void LogMethod(Action method, bool throwException = true, [CallerFilePath] string filePath = null,
        [CallerMemberName] string procedureName = null)
        {
            // The wrapped caller's member name is passed as memberName. The line number stays 0,
            // since only file and member are captured here.
            Debug("Enter", null, filePath, procedureName);

            try
            {
                method();
            }
            catch (Exception ex)
            {
                // Logging happens before the handler runs. A handler that throws would therefore
                // still leave the exception logged, but would skip the rethrow decision.
                Exception(ex);
                ErrorHandler?.Invoke(filePath, procedureName, ex);
                // A bare throw keeps the original stack trace.
                if (throwException) throw;
            }
            finally
            {
                Debug("Exit", null, filePath, procedureName);
            }
        }

        /// <summary>
        /// Decorator for a non-async method that will log the entry and exit of the method,
        /// and log any exceptions that occur, with or without rethrowing them.
        /// Set the <code>throwException</code> parameter to false to log and whallow the raised exceptions.
        /// </summary>
        /// <param name="method">The method to decaorate (can be an action, or some kind of lambda or similar</param>
        /// <param name="throwException">Whether to rethrow the exception after it is logged.</param>
        /// <param name="filePath">Don't set this parameter!</param>
        /// <param name="procedureName">Don't set this parameter!</param>
        public static T LogMethod<T>(Func<T> method, bool throwException = true, [CallerFilePath] string filePath = null,
        [CallerMemberName] string procedureName = null)
        {
            Debug("Enter", null, filePath, procedureName);

            try
            {
                // The value is computed before the finally block runs, so "Exit" is logged after
                // the method finishes, whether it returned or threw.
                return method();
            }
            catch (Exception ex)
            {
                Exception(ex);
                ErrorHandler?.Invoke(filePath, procedureName, ex);
                if (throwException) throw;
                // Reached only when throwException is false. The caller then gets default(T), such
                // as null or 0, and cannot tell it from a real result.
                return default(T);
            }
            finally
            {
                Debug("Exit", null, filePath, procedureName);
            }
        }

        /// <summary>
        /// Decorator for an async method that will log the entry and exit of the method,
        /// and log any exceptions that occur, with or without rethrowing them.
        /// Set the <code>throwException</code> parameter to false to log and whallow the raised exceptions.
        /// </summary>
        /// <param name="method">The method to decaorate (can be an action, or some kind of lambda or similar</param>
        /// <param name="throwException">Whether to rethrow the exception after it is logged.</param>
        /// <param name="filePath">Don't set this parameter!</param>
        /// <param name="procedureName">Don't set this parameter!</param>
        public static async Task<T> LogMethodAsync<T>(Func<Task<T>> method, bool throwException = true, [CallerFilePath] string filePath = null,
            [CallerMemberName] string procedureName = null)
        {
            Debug("Enter", null, filePath, procedureName);

            try
            {
                // ConfigureAwait(false) lets the continuation run without the caller's
                // synchronization context. The catch sees both a synchronous throw from method()
                // and a faulted task.
                return await method().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Exception(ex);
                ErrorHandler?.Invoke(filePath, procedureName, ex);
                if (throwException) throw;
                return default;
            }
            finally
            {
                // This runs after the awaited task completes, not when the method first returns a
                // task. The Exit entry therefore marks the real end of the async work.
                Debug("Exit", null, filePath, procedureName);
            }
        }

        #endregion Public functions
    }
}
