using System.IO;
using System.Net.NetworkInformation;
using Xunit;

namespace evvofen.tools.secureshell.Tests
{
    public class SshTests : IClassFixture<SshServer>
    {
        private readonly SshServer _server;
        private readonly string _local;

        public SshTests(SshServer server)
        {
            _server = server;
            _local = server.NewFolder("local");
        }

        private Ssh NewSsh() => new Ssh { Port = _server.Port };

        [Fact]
        public void RunsACommandAndReturnsItsOutput()
        {
            var output = NewSsh().ConnectRunCommand("127.0.0.1", SshServer.User, _server.Password, "echo hello $(whoami)", out var error);

            Assert.Equal("", error);
            Assert.Equal("hello " + SshServer.User + "\n", output);

            // Output written after a pause comes back too.
            output = NewSsh().ConnectRunCommand("127.0.0.1", SshServer.User, _server.Password, "seq 1 5; sleep 0.2; echo done", out error);

            Assert.Equal("", error);
            Assert.Equal("1\n2\n3\n4\n5\ndone\n", output);
        }

        [Fact]
        public void UploadsAFileAndDownloadsItBack()
        {
            File.WriteAllText(Path.Combine(_local, "a.txt"), "file content");
            var remote = _server.NewFolder("remote");

            Assert.True(NewSsh().UploadFile("127.0.0.1", SshServer.User, _server.Password, _local + "/", "a.txt", "a.txt", remote + "/", out var upError), upError);
            var back = Path.Combine(_local, "back.txt");
            Assert.True(NewSsh().DownloadFile("127.0.0.1", SshServer.User, _server.Password, remote + "/a.txt", back, out var downError), downError);
            // The download closes its connection.
            Assert.DoesNotContain(IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections(), c => c.RemoteEndPoint.Port == _server.Port && c.State == TcpState.Established);

            Assert.Equal("file content", File.ReadAllText(back));

            // The remote file gets the name asked for, not the local one.
            Assert.True(NewSsh().UploadFile("127.0.0.1", SshServer.User, _server.Password, _local + "/", "a.txt", "renamed.txt", remote + "/", out upError), upError);
            Assert.Equal("file content", File.ReadAllText(Path.Combine(remote, "renamed.txt")));
        }

        [Fact]
        public void UploadsAFolderAndDownloadsItBack()
        {
            var folder = Directory.CreateDirectory(Path.Combine(_local, "logs"));
            File.WriteAllText(Path.Combine(folder.FullName, "one.log"), "1");
            File.WriteAllText(Path.Combine(folder.FullName, "two.log"), "2");
            // A subfolder keeps its place, and its files do not overwrite those of the same name above.
            File.WriteAllText(Path.Combine(folder.CreateSubdirectory("sub").FullName, "one.log"), "sub");
            var remote = _server.NewFolder("remote");

            Assert.True(NewSsh().UploadDirectoryToHost("127.0.0.1", SshServer.User, _server.Password, folder, remote + "/", out var upError), upError);
            var back = Directory.CreateDirectory(Path.Combine(_local, "back")).FullName;
            Assert.True(NewSsh().DownloadDirectory("127.0.0.1", SshServer.User, _server.Password, remote, back, out var downError), downError);

            Assert.Equal("1", File.ReadAllText(Path.Combine(back, "one.log")));
            Assert.Equal("2", File.ReadAllText(Path.Combine(back, "two.log")));
            Assert.Equal("sub", File.ReadAllText(Path.Combine(back, "sub", "one.log")));
        }

        [Fact]
        public void FolderUploadThatCannotBeWrittenFails()
        {
            // The file may lie in the folder itself or in a subfolder of it.
            var inner = Directory.CreateDirectory(Path.Combine(_local, "outer", "inner"));
            File.WriteAllText(Path.Combine(inner.FullName, "three.log"), "3");

            Assert.False(NewSsh().UploadDirectoryToHost("127.0.0.1", SshServer.User, _server.Password, inner, "/nonexistent/", out var error));
            Assert.Contains("UploadFile", error);
            Assert.False(NewSsh().UploadDirectoryToHost("127.0.0.1", SshServer.User, _server.Password, inner.Parent, "/nonexistent/", out error));
            Assert.Contains("UploadFile", error);
        }

        [Fact]
        public void MissingRemoteFileFailsWithAMessageNamingIt()
        {
            // The log puller tolerates a missing file by finding "no such" in the message.
            var ok = NewSsh().DownloadFile("127.0.0.1", SshServer.User, _server.Password, "/nonexistent/MicEvents.log", Path.Combine(_local, "x"), out var error);

            Assert.False(ok);
            Assert.Contains("no such", error.ToLowerInvariant());
        }
    }
}
