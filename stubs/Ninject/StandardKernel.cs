// Stands in for Ninject's StandardKernel / IKernel (package Ninject, not served by any registry):
// only what Evvofen.ObvoRa.SMC.Web calls. Get(type) builds the bound class (or the type itself when it is a concrete
// class with no binding) through its public constructor with the most parameters, resolving each
// parameter the same way; singleton bindings keep their one instance.
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject.Modules;

namespace Ninject
{
    public interface IBindingToSyntax
    {
        IBindingInSyntax To<TImplementation>();
    }

    public interface IBindingInSyntax
    {
        void InSingletonScope();
    }

    public sealed class Binding : IBindingToSyntax, IBindingInSyntax
    {
        internal Binding(Type[] services) { Services = services; }

        public Type[] Services { get; }
        public Type Implementation { get; private set; }
        public bool IsSingleton { get; private set; }
        internal object Instance { get; set; }

        public IBindingInSyntax To<TImplementation>()
        {
            Implementation = typeof(TImplementation);
            return this;
        }

        public void InSingletonScope() { IsSingleton = true; }
    }

    public interface IKernel
    {
        object Get(Type service);
    }

    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, Binding> bindings = new Dictionary<Type, Binding>();
        private readonly object sync = new object();

        public StandardKernel(params INinjectModule[] modules)
        {
            foreach (var module in modules)
            {
                module.Load();
                foreach (var binding in module.Bindings)
                    foreach (var service in binding.Services)
                        bindings[service] = binding;
            }
        }

        public object Get(Type service)
        {
            lock (sync)
                return Resolve(service, new Stack<Type>());
        }

        private object Resolve(Type service, Stack<Type> path)
        {
            if (path.Contains(service))
                throw new ActivationException("Cyclical dependency on " + service.FullName);

            if (!bindings.TryGetValue(service, out var binding))
            {
                if (service.IsInterface || service.IsAbstract)
                    throw new ActivationException("No binding for " + service.FullName);
                return Create(service, path);
            }

            if (binding.IsSingleton && binding.Instance != null)
                return binding.Instance;

            var instance = Create(binding.Implementation, path);
            if (binding.IsSingleton)
                binding.Instance = instance;
            return instance;
        }

        private object Create(Type type, Stack<Type> path)
        {
            var ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                ?? throw new ActivationException("No public constructor on " + type.FullName);
            path.Push(type);
            try
            {
                var args = ctor.GetParameters().Select(p => Resolve(p.ParameterType, path)).ToArray();
                return ctor.Invoke(args);
            }
            finally
            {
                path.Pop();
            }
        }
    }

    public class ActivationException : Exception
    {
        public ActivationException(string message) : base(message) { }
    }
}
