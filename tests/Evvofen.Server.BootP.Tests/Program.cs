using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace Evvofen.Server.BootP.Tests
{
    /// <summary>
    /// Runs BootPServer in its own process, so that the whole process (and the thread pool that
    /// sends the replies) lives in the test's network namespace. Arguments: start stop server mask
    /// mac [mac=ip ...]. Prints "ready", stops when stdin closes.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var mapping = args.Skip(5).Select(a => a.Split('='))
                .Select(p => new KeyValuePair<PhysicalAddress, IPAddress>(PhysicalAddress.Parse(p[0]), IPAddress.Parse(p[1])));
            var server = new BootPServer(IPAddress.Parse(args[0]), IPAddress.Parse(args[1]), IPAddress.Parse(args[2]),
                IPAddress.Parse(args[3]), PhysicalAddress.Parse(args[4]), mapping.ToList());
            server.Start();
            Console.WriteLine("ready");
            Console.In.ReadToEnd();
            server.Stop();
        }
    }
}
