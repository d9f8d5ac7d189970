/*
 * Describes a serializable MSG request naming an input and an output endpoint, with the
 * announcement id kept by the MSGRequest base.
 */
using System;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.MSG
{
    [DataContract(Namespace = "http://contracts.example/")]
    public class UnrouteMSGRequest : MSGRequest
    {
        [DataMember]
        public Endpoint InputEndpoint { get; private set; }

        [DataMember]
        public Endpoint OutputEndpoint { get; private set; }

        public UnrouteMSGRequest(int announcementId, Endpoint inputEndpoint, Endpoint outputEndpoint) : base(announcementId)
        {
            // Both endpoints are required; the input is checked first, so when both are null the
            // exception names inputEndpoint.
            if (inputEndpoint == null)
                throw new ArgumentNullException(nameof(inputEndpoint));
            if (outputEndpoint == null)
                throw new ArgumentNullException(nameof(outputEndpoint));
            this.InputEndpoint = inputEndpoint;
            this.OutputEndpoint = outputEndpoint;
        }
    }
}
