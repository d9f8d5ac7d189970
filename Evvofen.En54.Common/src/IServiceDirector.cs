using System;
using System.Collections.Generic;

namespace Evvofen.En54.Common
{
    /// <summary>
    /// Defines behavior for directing actions of multiple services. Most commonly used for controlling windows services.
    /// </summary>
    public interface IServiceDirector
    {
        /// <param name="serviceNames">
        /// List of Name Of Services directed for restart.
        /// Restart from Position 0.
        /// Services can only be Restarted if any directed are found among existing Win Services.
        /// </param>
        /// <param name="OnStopped">
        /// Callback when the last service has been reported as stopped.
        /// Either completely or stop-pending, whichever last reports of its directed ones.
        /// Invoked once, even with a longer chain of signals received from the services.
        /// </param>
        /// <param name="OnCompleted">
        /// Callback when all directed services have been started and reported as started,
        /// or if an error occurred and the start may not have reported. 
        ///  
        /// If error occurred, the value of the bool? will be null.
        /// </param>
        /// <param name="OnErrored">
        /// OnErrored is called when not all directed services could be reported to have started in success. 
        /// Gives reason as a string.
        /// </param>
        void RestartServices(List<ServiceDirectorServiceData> serviceNames, Action OnStopped, Action<bool?, string> OnCompleted, Action<bool?, string> OnErrored);

        /// <param name="serviceNamesInRestartOrder">
        /// List of Lists of names of Services directed for restart.
        /// One List get restarted before the next. And one ist is concluded before the next.
        /// If the chained restart requests sent to the service coincides,
        /// Services in the first chain will be notified first - there is no pre determined order otherwise.
        /// Services in the chains can only be Restarted if any directed are found among existing Win Services.
        /// </param>
        /// <param name="OnAllStopped">
        /// Callback when the last service of the last chain reports as stopped.
        /// Either completely or stop-pending, whichever last reports of its directed ones.
        /// Invoked once, even with a longer chain of signals received from the services.
        /// </param>
        /// <param name="OnAllCompleted">
        /// Callback when all directed services if all chains have been started and reported as started,
        /// or if an error occurred and the start may not have reported. 
        ///  
        /// If error occurred, the value of the bool? will be null.
        /// </param>
        /// <param name="OnErrored">
        /// OnErrored is called when not all directed services could be reported to have started in success.
        /// Gives reason as a string.
        /// </param>
        void RestartServices(List<List<ServiceDirectorServiceData>> serviceNamesInRestartOrder, Action OnAllStopped, Action<bool?, string> OnAllCompleted, Action<bool?, string> OnErrored);

        /// <summary>
        /// Ensures that the service or services are started. Does not monitor or signal when completed.
        /// </summary>
        /// <param name="serviceNames">List of names of services to start.</param>
        void StartServices(List<string> serviceNames);

    }
}
