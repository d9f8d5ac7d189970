// Stand-in for Silverlight's System.Windows.Deployment: Deployment.Current.Dispatcher runs work on
// the WPF application's UI thread (or the calling thread's dispatcher when there is no application).
using System;
using System.Windows.Threading;

namespace System.Windows
{
    public sealed class Deployment
    {
        private static readonly Deployment current = new Deployment();

        private Deployment()
        {
        }

        public static Deployment Current
        {
            get { return current; }
        }

        public DeploymentDispatcher Dispatcher
        {
            get { return new DeploymentDispatcher(Application.Current?.Dispatcher ?? System.Windows.Threading.Dispatcher.CurrentDispatcher); }
        }
    }

    /// <summary>The Silverlight dispatcher surface over a WPF dispatcher.</summary>
    public sealed class DeploymentDispatcher
    {
        private readonly System.Windows.Threading.Dispatcher dispatcher;

        internal DeploymentDispatcher(System.Windows.Threading.Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        public bool CheckAccess()
        {
            return dispatcher.CheckAccess();
        }

        public DispatcherOperation BeginInvoke(Action action)
        {
            return dispatcher.BeginInvoke(action);
        }
    }
}
