// Example host for SnmpAgentService. The program that hosted the service is not in the code;
// this one does the host's part: it reads the "defaultSettings" section of its .exe.config (through
// SnmpAgentService.Initialize), starts the SNMP agent and hosts the WCF service on 127.0.0.1.
using System;
using System.Configuration;
using System.ServiceModel;
using SnmpAgent.Library.Contracts;
using SnmpAgent.Library.Contracts.Management;
using SnmpAgentLibrary;

namespace SnmpAgentHost
{
    public static class Program
    {
        /// <summary>
        /// Runs until standard input closes or reads a line.
        /// </summary>
        public static int Main(string[] args)
        {
            var address = new Uri(ConfigurationManager.AppSettings["ServiceAddress"] ?? "http://127.0.0.1:8733/SnmpAgentService");

            SnmpAgentService.Initialize();
            var host = new ServiceHost(typeof(SnmpAgentService), address);
            host.AddServiceEndpoint(typeof(ISnmpAgentContract), new BasicHttpBinding(), "agent");
            host.AddServiceEndpoint(typeof(ITestableRepository), new BasicHttpBinding(), "repository");
            host.Open();
            Console.WriteLine("SnmpAgentService hosted on {0}", address);

            Console.In.ReadLine();

            host.Close();
            SnmpAgentService.UnInitialize();
            return 0;
        }
    }
}
