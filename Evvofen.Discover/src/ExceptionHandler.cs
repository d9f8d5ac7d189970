/*
 * Observer installed in Bindings as ReactiveUI's default exception handler. Errors are logged, and
 * each callback breaks into a debugger if one is attached.
 */
using Evvofen.ObvoRa.Logging;
using System;
using System.Diagnostics;

namespace Evvofen.Discover
{
    class ExceptionHandler : IObserver<Exception>
    {
        public void OnNext(Exception value)
        {
            if (Debugger.IsAttached) Debugger.Break();
            Logger.Error(value, "Unhandled exception in reactiveUI");
        }
        public void OnError(Exception error)
        {
            if (Debugger.IsAttached) Debugger.Break();
            Logger.Error(error, "Unhandled exception in reactiveUI");
        }
        public void OnCompleted()
        {
            // Completion is not logged. It only breaks when a debugger is attached.
            if (Debugger.IsAttached) Debugger.Break();
        }


    }
}
