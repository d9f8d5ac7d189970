using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace Evvofen.Server.BootP.Tests
{
    /// <summary>
    /// A network namespace made for the test, holding a veth pair va (10.99.0.1/24) and vb
    /// (10.99.0.2/24), so that broadcasts on ports 67/68 never reach a real interface.
    /// </summary>
    public sealed class NetworkNamespace : IDisposable
    {
        public string Name { get; } = "bootp" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public NetworkNamespace()
        {
            Ip($"netns add {Name}");
            try
            {
                Ip($"-n {Name} link set lo up");
                Ip($"-n {Name} link add va type veth peer name vb");
                Ip($"-n {Name} addr add 10.99.0.1/24 dev va");
                Ip($"-n {Name} addr add 10.99.0.2/24 dev vb");
                Ip($"-n {Name} link set va up");
                Ip($"-n {Name} link set vb up");
                Ip($"-n {Name} route add default dev va");
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        private static void Ip(string arguments)
        {
            using (var p = Process.Start(new ProcessStartInfo("ip", arguments) { UseShellExecute = false }))
            {
                p.WaitForExit();
                if (p.ExitCode != 0) throw new InvalidOperationException("ip " + arguments + " failed");
            }
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern int setns(int fd, int nstype);

        [DllImport("libc")]
        private static extern int close(int fd);

        /// <summary>
        /// Runs the action on a new thread moved into the namespace: sockets it makes live there.
        /// </summary>
        public void Run(Action action)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    var fd = open("/var/run/netns/" + Name, 0);
                    if (fd < 0 || setns(fd, 0x40000000 /* CLONE_NEWNET */) != 0)
                        throw new InvalidOperationException("setns failed: " + Marshal.GetLastWin32Error());
                    close(fd);
                    action();
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            thread.Start();
            thread.Join();
            if (error != null) throw new AggregateException(error);
        }

        /// <summary>
        /// Starts this test assembly's Program (a BootP server) inside the namespace.
        /// </summary>
        public Process StartServer(string arguments)
        {
            // CodeBase, not Location: the runner may load a shadow copy without its neighbours.
            var exe = new Uri(typeof(Program).Assembly.CodeBase).LocalPath;
            var process = Process.Start(new ProcessStartInfo("ip", $"netns exec {Name} mono {exe} {arguments}")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            if (process.StandardOutput.ReadLine() != "ready") throw new InvalidOperationException("server did not start: " + process.StandardError.ReadToEnd());
            return process;
        }

        public void Dispose()
        {
            Ip($"netns del {Name}");
        }
    }
}
