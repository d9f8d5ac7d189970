/*
 * Remote system entry that adds the LifelineIP and CPU2IPAddress addresses and a
 * HasMultiple500RCards flag.
 */
using System.Net;


namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class RemoteACS : RemoteSystem
    {
        #region Public Properties

        public IPAddress LifelineIP { get; set; }

        public bool HasMultiple500RCards { get; set; }

        public IPAddress CPU2IPAddress { get; set; }

        #endregion
    }
}
