/*
 * Holds the details of one service as a mutable record: its name, its path, whether it runs in
 * console mode, its stopping flags and hung-stopping timeout, and the services that depend on it.
 * Each property reads and writes its backing field directly with no checks, so any validation is
 * left to the code that fills it. The dependent list holds further ServiceInfo objects, so records
 * can be linked into a graph of services.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;

namespace Evvofen.En54.Common
{
    //-------------------------------------------------------------------------------------------------------
    internal class ServiceInfo
    {
        private string serviceName;
        private string servicePath;
        private bool isConsoleMode;
        private bool isStopping;
        /// <summary>
        /// Defaults to TimeSpan.Zero until a caller sets it.
        /// </summary>
        private TimeSpan hungStoppingTimeout;
        private bool errorStoppingConsole;
        private bool isStoppedConsole;
        /// <summary>
        /// Starts empty, not null, but the setter can replace it with any list, null included.
        /// </summary>
        private List<ServiceInfo> dependentServices;

        public string ServiceName
        {
            get { return serviceName; }
            set { serviceName = value; }
        }
        //................................................
        public string ServicePath
        {
            get { return servicePath; }
            set { servicePath = value; }
        }
        //................................................
        public bool IsConsoleMode
        {
            get { return isConsoleMode; }
            set { isConsoleMode = value; }
        }
        //................................................
        public bool IsStopping
        {
            get { return isStopping; }
            set { isStopping = value; }
        }
        //................................................
        public TimeSpan HungStoppingTimeout
        {
            get { return hungStoppingTimeout; }
            set { hungStoppingTimeout = value; }
        }
        //................................................
        public bool ErrorStoppingConsole
        {
            get { return errorStoppingConsole; }
            set { errorStoppingConsole = value; }
        }
        //................................................
        public bool IsStoppedConsole
        {
            get { return isStoppedConsole; }
            set { isStoppedConsole = value; }
        }
        //................................................
        public List<ServiceInfo> DependentServices
        {
            get { return dependentServices; }
            set { dependentServices = value; }
        }
        //................................................

        public ServiceInfo()
        {
            // Creating the list here lets callers add dependents at once without a null check.
            dependentServices = new List<ServiceInfo>();
        }
    }
}
