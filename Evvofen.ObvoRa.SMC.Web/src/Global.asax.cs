/*
 * Sets up logging and the domain service factory once per app domain, and registers the backup API
 * routes when the application starts. Domain services are built by resolving their type from one
 * shared Ninject kernel made from Bindings, so constructor dependencies are injected. The factory
 * then initializes each service with its request context and disposes it on release.
 */
namespace Evvofen.ObvoRa.SMC.Web
{
    using System;

    using Evvofen.ObvoRa.Logging;
    using Evvofen.ObvoRa.SMC.Web.Api;
    using OpenRiaServices.DomainServices.Server;
    using Serilog;
    using Serilog.Events;

    using IDomainServiceFactory = OpenRiaServices.DomainServices.Server.IDomainServiceFactory;
    using Ninject;

    using System.Web;
    using System.Web.Routing;

    public class Global : System.Web.HttpApplication
    {
        static Global()
        {
            // Only Warning and above are written, one file per day from the {Date} token, and at
            // most 31 files are kept.
            Logger.InitializeWith(() =>
                (new LoggerConfiguration()).
                WriteTo.
                RollingFile("c:/evvofen/logs/smc-web-warn-{Date}.txt", restrictedToMinimumLevel: LogEventLevel.Warning, retainedFileCountLimit: 31, outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level}] {Message}{NewLine}{Exception}").
                CreateLogger());
            // Makes OpenRIA build services through the Ninject kernel below.
            DomainService.Factory = new MyAppDomainServiceFactory();
        }

        protected void Application_Start(Object sender, EventArgs e)
        {
            // define route to handle incoming backup request
            RouteTable.Routes.Add(new Route("api/backups", new BackupsRouteHandler(BackupAction.List)));
            RouteTable.Routes.Add(new Route("api/backups/config", new BackupsRouteHandler(BackupAction.Config)));
            RouteTable.Routes.Add(new Route("api/backups/messages", new BackupsRouteHandler(BackupAction.Messages)));
        }

        protected void Session_Start(Object sender, EventArgs e) { }
        protected void Application_AuthenticateRequest(Object sender, EventArgs e) { }
        protected void Application_Error(Object sender, EventArgs e) { }
        protected void Session_End(Object sender, EventArgs e) { }
        protected void Application_End(Object sender, EventArgs e) { }
    }

    internal sealed class MyAppDomainServiceFactory : IDomainServiceFactory
    {
        /// <summary>
        /// Built once in the static constructor and shared by all requests, so singleton bindings
        /// live as long as the app domain.
        /// </summary>
        static internal IKernel Kernel { get; }

        static MyAppDomainServiceFactory()
        {
            Kernel = new StandardKernel(new Bindings() as Ninject.Modules.INinjectModule);
        }

        public DomainService CreateDomainService(Type domainServiceType, DomainServiceContext context)
        {
            // A concrete service type needs no binding of its own, since Ninject can construct it
            // directly. If the result is not a DomainService, null is returned and Initialize is
            // skipped.
            var domainService = Kernel.Get(domainServiceType) as DomainService;
            if (domainService is not null)
            {
                domainService.Initialize(context);
            }
            return domainService;
        }

        public void ReleaseDomainService(DomainService domainService)
        {
            domainService.Dispose();
        }
    }
}
