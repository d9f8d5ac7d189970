/*
 * Tells Ninject which concrete class to build for each interface the web layer asks for, so the
 * kernel built from this module can create domain services with their repositories and providers
 * injected. Most bindings are singleton-scoped, so each of those classes is created once per
 * kernel and then shared by every request.
 */
namespace Evvofen.ObvoRa.SMC.Web
{
    using Evvofen.ObvoRa.SMC.Web.Configurers;
    using Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces;
    using Evvofen.ObvoRa.SMC.Web.Repositories;
    using Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces;
    using Ninject.Modules;

    public class Bindings : NinjectModule
    {
        public override void Load()
        {
            Bind<IDataDefaulter>().To<FileSystemDataDefaulter>().InSingletonScope();
            Bind<ILicenseProvider>().To<SoftwareKeyLicenseProvider>().InSingletonScope();
            Bind<IServiceCommunicator>().To<SocketCommunicator>().InSingletonScope();
            // With no scope given, this binding is transient: each resolution builds a new
            // LocalControllerInfoProvider.
            Bind<Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces.IControllerInformationProvider>().To<LocalControllerInfoProvider>();
            Bind<IControllerConfigurer>().To<LocalControllerConfigurer>().InSingletonScope();
            // The interfaces are bound together in one singleton binding, so all eight resolve to
            // the same FileSystemXmlRepository instance.
            Bind<IGroupsXmlRepository, IMicPasswordsXmlRepository, ISipConfigRepository, IMonTestXmlRepository, IEqXmlRepository,
                IAmbientXmlRepository, ISystemXmlRepository, ISystemSupervisionXmlRepository
            >().To<FileSystemXmlRepository>().InSingletonScope();
            Bind<IFreeswitchConfigRepository>().To<FileSystemFreeswitchRepository>().InSingletonScope();
            // Likewise, these six file-related interfaces share one FileSystemFileRepository
            // instance.
            Bind<IImageFileRepository, IMicTemplateFileRepository, ITakeFileRepository, IBackupProvider, IUpdateProvider, IFileRepository>().To<FileSystemFileRepository>().InSingletonScope();
            Bind<IBeaconRepository>().To<BeaconDeviceBeaconRepository>().InSingletonScope();
            Bind<IUserLogger, Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces.ILogRepository>().To<EventLogger>().InSingletonScope();
            Bind<IVersionRepository>().To <DataServiceRepository>().InSingletonScope();
            Bind<IAuthorizationRepository>().To<AuthorizationServiceAuthorizationRepository>().InSingletonScope();
        }
    }
}
