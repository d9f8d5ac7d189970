/*
 * Client proxy for the ObvoRa data contract, a separate IDataService from the controller one of
 * the same name. Each method forwards to the WCF channel and returns the remote XML element,
 * version list or echoed string unchanged. The lower-case method names match the contract they
 * implement.
 */
using System.Collections.Generic;

using System.Xml.Linq;

using System.ServiceModel;
using System.ServiceModel.Description;


namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    // Implementation of a concrete client class 
    public class DataClient : ClientBase<IDataService>, IDataService
    {
        public DataClient(ServiceEndpoint endpoint)
            : base(endpoint)
        {
        }

        public XElement vacsxml()
        {
            return Channel.vacsxml();
        }

        public List<VersionInfo> versions()
        {
            return Channel.versions();
        }

        public string Echo(string message)
        {
            return Channel.Echo(message);
        }
    }
}
