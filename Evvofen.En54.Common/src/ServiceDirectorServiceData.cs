using System;

namespace Evvofen.En54.Common
{
    public class ServiceDirectorServiceData
    {
        public string ServiceName;

        public TimeSpan HungStoppingTimeout;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceDirectorServiceData"/> class.
        /// </summary>
        /// <param name="name">Name of the service.</param>
        public ServiceDirectorServiceData(string name)
        {
            // The default hung stopping timeout is 15 seconds.
            Initialize(name, TimeSpan.FromSeconds(15));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceDirectorServiceData"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="hungStoppingTimeout">The hung stopping timeout.</param>
        public ServiceDirectorServiceData(string name, TimeSpan hungStoppingTimeout)
        {
            Initialize(name, hungStoppingTimeout);
        }

        private void Initialize(string name, TimeSpan hungStoppingTimeout)
        {
            ServiceName = name;
            HungStoppingTimeout = hungStoppingTimeout;
        }
    }
}
