// Test set-up: Properties.Settings point at a temporary folder, and the domain services are made
// by the application's own factory (Ninject bindings), as a request gets them.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Evvofen.ObvoRa.SMC.Web;
using OpenRiaServices.DomainServices.Server;
using Xunit;

namespace Evvofen.ObvoRa.SMC.Web.Tests
{
    internal static class SmcWeb
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "smcweb-tests-" + Guid.NewGuid().ToString("N")) + "/";

        private static readonly MyAppDomainServiceFactory Factory;

        /// <summary>Base address of the authorization stand-in the settings point at.</summary>
        public static readonly AuthorizationStandIn Authorization;

        static SmcWeb()
        {
            var s = Properties.Settings.Default;
            string vacs = Root + "vacs/gcc/";
            s["PATH_VACSROOT"] = vacs;
            s["PATH_VACSCONFIG"] = Root + "vacs/config/";
            s["PATH_VACSXML"] = vacs + "vacs.xml";
            s["PATH_GROUPXML"] = vacs + "groups.xml";
            s["PATH_MICCONFIG"] = vacs + "micconfig.xml";
            s["PATH_MICPASSWORDCONFIG"] = vacs + "micpasswords.xml";
            s["PATH_PROMPTSXML"] = vacs + "prompts.xml";
            s["PATH_LIFELINEXML"] = vacs + "lifeline.xml";
            s["PATH_TONESCHEDULE_XML"] = vacs + "toneschedule.xml";
            s["PATH_FAULTLOGGER_XML"] = Root + "faultlogger/faultlogger.xml";
            s["PATH_EQXML"] = vacs + "EQ/";
            s["PATH_AMBIENTXML"] = vacs + "Ambient/";
            s["PATH_MESSAGES"] = Root + "vacs/messages/";
            s["PATH_FREESWITCH"] = Root + "freeswitch/";
            s["PATH_TELSERVICE"] = Root + "telephone/";
            s["PATH_EXTERNALS"] = Root + "externals/";
            s["PATH_UPDATEROOT"] = Root + "update/";
            s["PATH_WEBROOT"] = Root + "webpages/smc/";
            s["PathSipServerConfigXml"] = Root + "sipserver/sipserver.xml";
            s["ReadmeFile"] = Root + "readme.txt";
            foreach (var dir in new[] { vacs, Root + "vacs/config/", Root + "vacs/messages/", Root + "webpages/smc/", Root + "update/", Root + "faultlogger/" })
                Directory.CreateDirectory(dir);

            Authorization = new AuthorizationStandIn();
            s["AuthorizationService_RESTPath"] = Authorization.BasePath;

            Factory = new MyAppDomainServiceFactory();
            AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
            {
                try { Directory.Delete(Root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
            };
        }

        /// <summary>A domain service as the factory builds and initializes it for a request.</summary>
        public static T Get<T>() where T : DomainService
        {
            return (T)Factory.CreateDomainService(typeof(T), new DomainServiceContext(null, DomainOperationType.Invoke));
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
