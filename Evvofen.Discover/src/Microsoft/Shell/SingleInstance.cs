// The single-instance helper App.Main calls (missing from the first commit): the first process
// holds a named mutex and listens on a named pipe; a later launch hands its command line to the
// first process, which passes it to the application's SignalExternalCommandLineArgs, and exits.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Microsoft.Shell
{
    /// <summary>
    /// Implemented by the application class that runs as a single instance.
    /// </summary>
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }

    /// <summary>
    /// Window messages named by <see cref="NativeMethods.MessageHandler"/>.
    /// </summary>
    public enum Wm
    {
        NULL = 0x0000,
        CLOSE = 0x0010,
        SHOWWINDOW = 0x0018,
        SYSCOMMAND = 0x0112,
    }

    public static class SingleInstance<TApplication>
        where TApplication : Application, ISingleInstanceApp
    {
        private static Mutex _singleInstanceMutex;
        private static CancellationTokenSource _listening;
        private static string _pipeName;

        /// <summary>
        /// The command line this process was started with.
        /// </summary>
        public static IList<string> CommandLineArgs { get; private set; }

        /// <summary>
        /// True when this is the first instance under <paramref name="uniqueName"/>; otherwise the
        /// command line is handed to the first instance and false is returned.
        /// </summary>
        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            CommandLineArgs = GetCommandLineArgs();
            var applicationIdentifier = uniqueName + Environment.UserName;
            _pipeName = applicationIdentifier.Replace('\\', '_');

            _singleInstanceMutex = new Mutex(true, applicationIdentifier, out var firstInstance);
            if (firstInstance)
            {
                _listening = new CancellationTokenSource();
                Task.Run(() => ListenAsync(_listening.Token));
            }
            else
            {
                SignalFirstInstance(CommandLineArgs);
            }

            return firstInstance;
        }

        public static void Cleanup()
        {
            _listening?.Cancel();
            _listening = null;
            if (_singleInstanceMutex != null)
            {
                _singleInstanceMutex.Close();
                _singleInstanceMutex = null;
            }
        }

        private static IList<string> GetCommandLineArgs()
        {
            try
            {
                return NativeMethods.CommandLineToArgvW(Environment.CommandLine);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return Environment.GetCommandLineArgs();
            }
        }

        private static async Task ListenAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                using (var server = new NamedPipeServerStream(_pipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
                {
                    try
                    {
                        await server.WaitForConnectionAsync(token).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException)
                    {
                        return;
                    }

                    using (var reader = new StreamReader(server))
                    {
                        var args = (await reader.ReadToEndAsync().ConfigureAwait(false))
                                   .Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                                   .ToList();
                        var application = Application.Current;
                        application?.Dispatcher.BeginInvoke(new Action(() => ((TApplication)application).SignalExternalCommandLineArgs(args)));
                    }
                }
            }
        }

        private static void SignalFirstInstance(IList<string> args)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", _pipeName, PipeDirection.Out))
                {
                    client.Connect(2000);
                    using (var writer = new StreamWriter(client))
                    {
                        writer.Write(string.Join("\n", args));
                    }
                }
            }
            catch (Exception ex) when (ex is TimeoutException || ex is IOException)
            {
                // The first instance is closing or not listening: nothing to hand over.
            }
        }
    }
}
