/*
 * Adapts Splat's ILogger to the Evvofen.ObvoRa Logger by mapping each Splat level to the matching
 * Logger method. The plain message overload can attach the caller's file, method and line, taken
 * from a stack trace. The overloads that take a Type drop the type and pass no location. The
 * exception overloads fold only the exception's Message into the text and reuse the matching
 * message overload.
 */
using Evvofen.ObvoRa.Logging;
using Splat;
using System;
using System.Diagnostics;
using System.Linq;

namespace Evvofen.Discover
{
    class SerilogLogger : ILogger
    {
        /// <summary>
        /// Defaults to Warn. None of the Write methods here read it.
        /// </summary>
        public LogLevel Level { get; set; } = LogLevel.Warn;

        public void Write(string message, LogLevel logLevel)
        {
            // Splat orders its levels Debug < Info < Warn < Error < Fatal. So Warn, Error and
            // Fatal always capture a frame, while Debug and Info do so only under a debugger.
            bool includeDebugFrame = logLevel > LogLevel.Info || Debugger.IsAttached;
            string? fileName = null, method = null;
            int line = 0;

            if (includeDebugFrame)
            {
                StackTrace stackTrace = new StackTrace(true);
                // Skips leading frames that have no source file, drops the first frame that has
                // one (normally this Write method), then takes the next frame with a file. For
                // example, frames [Write, no-file frame, Caller] yield Caller.
                var frame = stackTrace.GetFrames()?
                        .SkipWhile(a => a.GetFileName() == null)
                        .Skip(1)
                        .FirstOrDefault(b => b.GetFileName() != null);
                fileName = frame?.GetFileName();
                method = frame?.GetMethod()?.Name;
                // Without a usable frame, the file and method stay null and the line is 0.
                line = frame?.GetFileLineNumber() ?? 0;
            }

            // A level not listed here writes nothing.
            switch (logLevel)
            {
                case LogLevel.Debug: Logger.Debug(message, filePath: fileName, memberName: method, lineNumber: line); break;
                case LogLevel.Error: Logger.Error(message, filePath: fileName, memberName: method, lineNumber: line); break;
                case LogLevel.Fatal: Logger.Critical(message, filePath: fileName, memberName: method, lineNumber: line); break;
                case LogLevel.Info: Logger.Info(message, filePath: fileName, memberName: method, lineNumber: line); break;
                case LogLevel.Warn: Logger.Warning(message, filePath: fileName, memberName: method, lineNumber: line); break;
            }
        }

        public void Write(string message, Type type, LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Debug: Logger.Debug(message); break;
                case LogLevel.Error: Logger.Error(message); break;
                case LogLevel.Fatal: Logger.Critical(message); break;
                case LogLevel.Info: Logger.Info(message); break;
                case LogLevel.Warn: Logger.Warning(message); break;
            }
        }

        public void Write(Exception exception, [System.ComponentModel.Localizable(false)] string message, LogLevel logLevel)
        {
            // This produces "message:" and the exception message on the next line. The exception's
            // stack trace is not included.
            Write($"{message}:\n{exception.Message}", logLevel);
        }

        public void Write(Exception exception, [System.ComponentModel.Localizable(false)] string message, [System.ComponentModel.Localizable(false)] Type type, LogLevel logLevel)
        {
            Write($"{message}:\n{exception.Message}", type, logLevel);
        }
    }
}
