using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace evvofen.tools.secureshell.Tests
{
    /// <summary>
    /// Stands in for a device's SSH server: Debian's sshd on 127.0.0.1 and a free port, with a host
    /// key made here and a user with a password made here (removed again at the end).
    /// </summary>
    public sealed class SshServer : IDisposable
    {
        public const string User = "evvofensshtest";
        public string Password { get; } = Guid.NewGuid().ToString("N");
        public string Home { get; }
        public int Port { get; }
        private readonly Process _sshd;

        public SshServer()
        {
            Home = Path.Combine(Path.GetTempPath(), "ssh-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            Run("chmod", "777 " + Home);
            Run("ssh-keygen", $"-q -t ed25519 -N \"\" -f {Home}/host_key");
            Run("sh", $"-c \"id {User} >/dev/null 2>&1 || useradd -M -s /bin/sh {User}\"");
            Run("usermod", $"-d {Home} {User}");
            Run("sh", $"-c \"echo {User}:{Password} | chpasswd\"");
            Directory.CreateDirectory("/run/sshd");

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            _sshd = Process.Start(new ProcessStartInfo("/usr/sbin/sshd",
                $"-D -f /dev/null -h {Home}/host_key -o ListenAddress=127.0.0.1 -p {Port} " +
                "-o PasswordAuthentication=yes -o UsePAM=no -o StrictModes=no -o PidFile=none")
                { UseShellExecute = false });
            for (var i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Port)) return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("sshd did not start");
        }

        /// <summary>
        /// A folder in the test home that the test user may write to.
        /// </summary>
        public string NewFolder(string name)
        {
            var path = Directory.CreateDirectory(Path.Combine(Home, name + "-" + Path.GetRandomFileName())).FullName;
            Run("chmod", "777 " + path);
            return path;
        }

        private static void Run(string file, string arguments)
        {
            using (var p = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false }))
            {
                p.WaitForExit();
                if (p.ExitCode != 0) throw new InvalidOperationException($"{file} {arguments} failed");
            }
        }

        public void Dispose()
        {
            if (!_sshd.HasExited) _sshd.Kill();
            _sshd.WaitForExit();
            // Sessions of clients that never disconnect still run as the user.
            Run("userdel", "-f " + User);
            Directory.Delete(Home, true);
        }
    }
}
