// Test helper: a network namespace made by the test itself (ip netns), and a thread that runs
// inside it, so sockets opened there see only the namespace's own interfaces.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Evvofen.ObvoRa.Devices.Discovery.Tests
{
    internal sealed class NetworkNamespace : IDisposable
    {
        [DllImport("libc", SetLastError = true)]
        private static extern int setns(int fd, int nstype);

        private const int CLONE_NEWNET = 0x40000000;

        public NetworkNamespace(string name, params string[] setup)
        {
            Name = name;
            Ip("netns del " + name, false);
            Ip("netns add " + name, true);
            Ip("-n " + name + " link set lo up", true);
            foreach (var command in setup)
            {
                Ip("-n " + name + " " + command, true);
            }
        }

        public string Name { get; }

        /// <summary>Runs the action on a new thread that has entered the namespace.</summary>
        public void Run(Action action)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    using (var ns = new FileStream("/var/run/netns/" + Name, FileMode.Open, FileAccess.Read))
                    {
                        if (setns(ns.SafeFileHandle.DangerousGetHandle().ToInt32(), CLONE_NEWNET) != 0)
                        {
                            throw new InvalidOperationException("setns failed: " + Marshal.GetLastWin32Error());
                        }
                    }
                    action();
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            thread.Start();
            thread.Join();
            if (error != null)
            {
                throw new Exception("In namespace " + Name, error);
            }
        }

        private static void Ip(string args, bool check)
        {
            using (var p = Process.Start(new ProcessStartInfo("ip", args) { UseShellExecute = false, RedirectStandardError = true }))
            {
                string err = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (check && p.ExitCode != 0)
                {
                    throw new InvalidOperationException("ip " + args + ": " + err);
                }
            }
        }

        public void Dispose() => Ip("netns del " + Name, false);
    }
}
