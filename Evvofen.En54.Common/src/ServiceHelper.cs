using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.ServiceProcess;
using System.Linq;
using Microsoft.Win32;
using System.Configuration.Install;

namespace Evvofen.En54.Common
{
    public static class ServiceHelper
    {
        /// <summary>
        /// Gets the full path of the executable of the specified service.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <returns>Path to the service executable</returns>
        public static string GetServicePath(string serviceName)
        {
            // Backslashes and quotes are escaped for the WMI object path.
            var objclass = new ManagementObject(string.Format("Win32_Service.Name='{0}'", EscapeWmiValue(serviceName)));
            var applicationPath = (string)objclass["PathName"];
            // Throws if the path is empty, and arguments after the executable are kept.
            if (applicationPath[0] == '"')
            {
                applicationPath = applicationPath.Remove(0, 1);
            }

            if (applicationPath[applicationPath.Length - 1] == '"')
            {
                applicationPath = applicationPath.Remove(applicationPath.Length - 1, 1);
            }
            return applicationPath;
        }

        /// <summary>
        /// Gets the service or process path.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <returns>returns path for a service or for a process if exists as is.</returns>
        public static string GetServiceOrProcessPath(string serviceName)
        {
            ServiceController serviceHandle;
            if (IsServiceConsoleMode(serviceName, out serviceHandle))
            {
                // Takes the first process with the service name as its process name.
                return Process.GetProcessesByName(serviceName)[0].Modules[0].FileName;
            }

            // A null handle means no such service is installed and no console process is running.
            if (serviceHandle == null)
            {
                return "";
            }
            return GetServicePath(serviceName);
        }

        /// <summary>
        /// Get the running service process given the service name
        /// </summary>
        /// <param name="serviceName">the service name</param>
        /// <returns>array of all the running process instances</returns>
        public static Process[] GetProcessFromService(string serviceName)
        {
            // Throws if the service key does not exist, because key is then null.
            var key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + serviceName);
            var processName =
                Path.GetFileNameWithoutExtension(
                    FileSystemHelper.EscapeFullPathWithQuotes(key.GetValue("ImagePath").ToString()));
            key.Close();
            return Process.GetProcessesByName(processName);
        }

        /// <summary>
        /// Determines whether the specified service is currently running
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <returns>
        ///   <c>true</c> if the specified service is currently running; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsServiceRunning(string serviceName)
        {
            ServiceController serviceHandle;
            if (IsServiceConsoleMode(serviceName, out serviceHandle))
            {
                return true;
            }

            // Only Running counts; StartPending and the other states return false.
            if (serviceHandle != null && serviceHandle.Status == ServiceControllerStatus.Running)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the service handle for the specified service.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <returns>handle to service</returns>
        public static ServiceController GetServiceHandle(string serviceName)
        {
            return ServiceController.GetServices().FirstOrDefault(s => s.ServiceName == serviceName);
        }

        /// <summary>
        /// Determines whether [is service console mode] [the specified service name].
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <returns>
        ///   <c>true</c> if [is service console mode] [the specified service name]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsServiceConsoleMode(string serviceName)
        {
            ServiceController serviceHandle;
            return IsServiceConsoleMode(serviceName, out serviceHandle);
        }

        /// <summary>
        /// Determines whether [is service console mode] [the specified service name].
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="serviceHandle">The service handle.</param>
        /// <returns>
        ///   <c>true</c> if [is service console mode] [the specified service name]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsServiceConsoleMode(string serviceName, out ServiceController serviceHandle)
        {
            serviceHandle = GetServiceHandle(serviceName);
            if (Process.GetProcessesByName(serviceName).Length > 0)
            {
                // A process named like the service while the service is stopped or absent counts
                // as console mode.
                if (serviceHandle == null || (serviceHandle != null && serviceHandle.Status == ServiceControllerStatus.Stopped))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts the console process.
        /// </summary>
        /// <param name="processPath">The process path.</param>
        public static void StartConsoleProcess(string processPath)
        {
            var process = new Process
            {
                StartInfo =
                {
                    FileName = processPath,
                    Arguments = "/console"
                }
            };
            process.Start();
        }

        /// <summary>
        /// Sets the recoveryoptions for the specified service.
        /// </summary>
        /// <param name="serviceName">Name of the service to be modified.</param>
        /// <param name="recoveryOption">The recovery option.</param>
        public static void SetRecoveryOptions(String serviceName, RecoveryOptions recoveryOption)
        {
            int exitCode;
            using (var process = new Process())
            {
                var startInfo = process.StartInfo;
                startInfo.FileName = "sc";
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;

                // tell Windows that the service should restart if it fails
                if (recoveryOption == RecoveryOptions.RestartTheService)
                {
                    // reset= 0 together with three restart actions at 0 ms delay each.
                    startInfo.Arguments =
                        string.Format(@"failure ""{0}"" reset= 0 actions= restart/0/restart/0/restart/0", EscapeArgument(serviceName));
                }
                else
                {
                    // An empty action list turns recovery off.
                    startInfo.Arguments = string.Format(@"failure ""{0}"" reset= 0 actions= """"", EscapeArgument(serviceName));
                }
                process.Start();
                process.WaitForExit();
                exitCode = process.ExitCode;
            }
            // sc reports failure through a non-zero exit code.
            if (exitCode != 0) throw new InvalidOperationException();
        }

        /// <summary>
        /// Adds the service dependency.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="dependentServiceName">Name of the dependent service.</param>
        public static void AddServiceDependency(string serviceName, string dependentServiceName)
        {
            using (var process = new Process())
            {
                var startInfo = process.StartInfo;
                startInfo.FileName = "sc";
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // depend= replaces the whole dependency list, and the exit code is not checked
                // here.
                startInfo.Arguments =
                    string.Format("config \"{0}\" depend= \"{1}\"", EscapeArgument(serviceName), EscapeArgument(dependentServiceName));
                process.Start();
                process.WaitForExit();
            }
        }

        /// <summary>
        /// Installs the service.
        /// </summary>
        /// <param name="servicePath">The service path.</param>
        public static void InstallService(string servicePath)
        {
            // Runs the installer classes found in the assembly at servicePath.
            ManagedInstallerClass.InstallHelper(new string[] { servicePath });
        }

        /// <summary>
        /// Installs the service using sc command. Note: run with RUN ADMIN rights.
        /// </summary>
        /// <param name="servicePath">The service path.</param>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="displayName">The display name.</param>
        /// <returns>
        ///   true if success
        /// </returns>
        public static bool InstallServiceUsingSc(string servicePath, string serviceName, string displayName)
        {
            //CreateService is failing hence install using sc command
            var process = Process.Start(new ProcessStartInfo
            {
                FileName = "sc.exe",
                Arguments = string.Format("create \"{0}\" binpath= \"\\\"{1}\\\"\" start= auto displayname= \"{2}\"",
                EscapeArgument(serviceName), EscapeArgument(servicePath), EscapeArgument(displayName)),
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            });
            process.WaitForExit();
            if (process.ExitCode != 0)
            {
                return false;
            }
            return true;
        }

        private static string EscapeArgument(string value)
        {
            // Only double quotes are escaped, for embedding inside quoted sc arguments; null
            // passes through as null.
            return value?.Replace("\"", "\\\"");
        }

        private static string EscapeWmiValue(string value)
        {
            return value?.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// The recovery options that will setup for a specific service if it crashes
        /// </summary>
        public enum RecoveryOptions
        {
            /// <summary>
            /// If service crash then do not try and restart
            /// </summary>
            TakeNoAction,
            /// <summary>
            /// If service crash then restart automatically
            /// </summary>
            RestartTheService
        }
    }
}
