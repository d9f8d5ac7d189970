// Stands in for Ninject's NinjectModule / INinjectModule (package Ninject, not served by any
// registry): only what Evvofen.ObvoRa.SMC.Web's Bindings calls. Bind<...>() takes one to eight service types (the
// code binds eight interfaces to one class); To<T>() names the class, InSingletonScope() makes
// every service type of that binding share one instance.
using System;
using System.Collections.Generic;

namespace Ninject.Modules
{
    public interface INinjectModule
    {
        void Load();

        IEnumerable<Ninject.Binding> Bindings { get; }
    }

    public abstract class NinjectModule : INinjectModule
    {
        private readonly List<Ninject.Binding> bindings = new List<Ninject.Binding>();

        public IEnumerable<Ninject.Binding> Bindings => bindings;

        public abstract void Load();

        protected Ninject.IBindingToSyntax Bind<T1>() => Add(typeof(T1));
        protected Ninject.IBindingToSyntax Bind<T1, T2>() => Add(typeof(T1), typeof(T2));
        protected Ninject.IBindingToSyntax Bind<T1, T2, T3, T4, T5, T6>() => Add(typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5), typeof(T6));
        protected Ninject.IBindingToSyntax Bind<T1, T2, T3, T4, T5, T6, T7, T8>() => Add(typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5), typeof(T6), typeof(T7), typeof(T8));

        private Ninject.IBindingToSyntax Add(params Type[] services)
        {
            var binding = new Ninject.Binding(services);
            bindings.Add(binding);
            return binding;
        }
    }
}
