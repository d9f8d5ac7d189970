// Does the web host's part (IIS and ASP.NET are not here) for one run: it starts the application
// as ASP.NET would (Global's static set-up, which sets the Ninject-backed domain-service factory
// and the log, then Application_Start, which adds the backup routes), then gets each domain
// service from DomainService.Factory as a request would, calls a few of its operations and
// releases it. Where IIS would read web.config, the example points the application's path
// settings at a data folder (the first argument, or ./smc-data).
namespace Evvofen.ObvoRa.SMC.Web.Host
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Web.Routing;
    using System.Xml.Linq;

    using Evvofen.ObvoRa.SMC.Web.Services;
    using OpenRiaServices.DomainServices.Server;

    internal sealed class HostedApplication : Global
    {
        public void Start() => Application_Start(this, EventArgs.Empty);
    }

    internal static class Program
    {
        private static T Request<T>() where T : DomainService =>
            (T)DomainService.Factory.CreateDomainService(typeof(T), new DomainServiceContext(null, DomainOperationType.Invoke));

        private static int Main(string[] args)
        {
            var data = Path.GetFullPath(args.Length > 0 ? args[0] : "smc-data") + "/";
            var settings = Properties.Settings.Default;
            foreach (System.Configuration.SettingsProperty property in settings.Properties)
            {
                // c:\evvofen\... becomes <data>/...
                var value = property.DefaultValue as string;
                if (value != null && value.StartsWith(@"c:\evvofen\", StringComparison.OrdinalIgnoreCase))
                    settings[property.Name] = data + value.Substring(@"c:\evvofen\".Length).Replace('\\', '/');
            }
            foreach (var dir in new[] { settings.PATH_VACSROOT, settings.PATH_VACSCONFIG, settings.PATH_MESSAGES, settings.PATH_WEBROOT })
                Directory.CreateDirectory(dir);

            new HostedApplication().Start();
            Console.WriteLine("Routes: " + string.Join(", ", RouteTable.Routes.OfType<Route>().Select(r => r.Url)));

            var vacs = Request<VACSDomainService>();
            Console.WriteLine("VACSDomainService: system time " + vacs.GetSystemTime());
            var saved = vacs.SaveGroupXml(new XElement("groups", new XElement("group", new XAttribute("number", 1), new XAttribute("name", "Lobby"))));
            Console.WriteLine("  SaveGroupXml: " + (saved.Success ? "saved" : saved.Message));
            Console.WriteLine("  GetGroups: " + vacs.GetGroups()?.ToString(SaveOptions.DisableFormatting));
            var backup = vacs.BackupConfig("smVACS");
            Console.WriteLine("  BackupConfig: " + backup + "; backups: " + string.Join(", ", vacs.GetBackupPaths()));
            DomainService.Factory.ReleaseDomainService(vacs);

            var authentication = Request<AuthenticationService>();
            Console.WriteLine("AuthenticationService: current user '" + authentication.GetUser().Name + "' (anonymous)");
            DomainService.Factory.ReleaseDomainService(authentication);

            var beacon = Request<BeaconService>();
            Console.WriteLine("BeaconService: ready");
            DomainService.Factory.ReleaseDomainService(beacon);

            return string.IsNullOrEmpty(backup) ? 1 : 0;
        }
    }
}
