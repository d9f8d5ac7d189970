// Stands in for OpenRiaServices' DomainService, IDomainServiceFactory and DomainServiceContext
// (package OpenRiaServices.Server, not served by any registry): only what Evvofen.ObvoRa.SMC.Web calls. The host
// (a request) asks DomainService.Factory for a service of a type, the factory builds it and calls
// Initialize with the request's context, and releases it afterwards.
using System;

namespace OpenRiaServices.DomainServices.Server
{
    public enum DomainOperationType
    {
        Query = 0,
        Submit = 1,
        Invoke = 2,
        Metadata = 3
    }

    public class DomainServiceContext
    {
        public DomainServiceContext(IServiceProvider serviceProvider, DomainOperationType operationType)
        {
            ServiceProvider = serviceProvider;
            OperationType = operationType;
        }

        public IServiceProvider ServiceProvider { get; }

        public DomainOperationType OperationType { get; }
    }

    public interface IDomainServiceFactory
    {
        DomainService CreateDomainService(Type domainServiceType, DomainServiceContext context);

        void ReleaseDomainService(DomainService domainService);
    }

    public abstract class DomainService : IDisposable
    {
        private static IDomainServiceFactory factory;

        /// <summary>
        /// The factory the host uses to create domain services; without one set, services are
        /// made through their parameterless constructor.
        /// </summary>
        public static IDomainServiceFactory Factory
        {
            get { return factory ?? (factory = new DefaultDomainServiceFactory()); }
            set { factory = value; }
        }

        protected DomainServiceContext ServiceContext { get; private set; }

        public bool IsDisposed { get; private set; }

        public virtual void Initialize(DomainServiceContext context)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));
            if (ServiceContext != null)
                throw new InvalidOperationException("The domain service has already been initialized.");
            ServiceContext = context;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            IsDisposed = true;
        }

        private sealed class DefaultDomainServiceFactory : IDomainServiceFactory
        {
            public DomainService CreateDomainService(Type domainServiceType, DomainServiceContext context)
            {
                var service = (DomainService)Activator.CreateInstance(domainServiceType);
                service.Initialize(context);
                return service;
            }

            public void ReleaseDomainService(DomainService domainService) => domainService.Dispose();
        }
    }

    /// <summary>Marks a domain operation the client calls by name.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class InvokeAttribute : Attribute
    {
    }

    /// <summary>Marks a domain operation that returns entities to the client.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class QueryAttribute : Attribute
    {
    }
}
