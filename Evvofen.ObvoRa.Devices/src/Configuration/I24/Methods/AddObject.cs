/*
 * Builds an AddObject request from a class ID plus up to three optional values. It hands the
 * request to the base call together with the ACK transport status and the NORMAL_ACK message
 * status.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Evvofen.Garrinor.I24;
    using Evvofen.Garrinor.I24.Types;

    public class AddObject : I24Method
    {
        public AddObject()
        {
            addSendParameter("ClassID", 68, false, true, -1, false, false, -1);
            addSendParameter("Object ID", 69, false, true, -1, false, false, -1);
            addSendParameter("Owner ObjectID", 69, false, true, -1, false, false, -1);
            addSendParameter("Max BLOB Elements", 2, false, true, -1, false, false, -1);
        }

        /// <summary>
        /// Optional values are sent only as an unbroken prefix, and each is added only if every
        /// value before it was given. For example, a classID with only maxBlobElements sends just
        /// the classID. An ownerObjectID without an objectID is dropped.
        /// </summary>
        public Task<i24Message> ExecuteAsync(aesCLASS_ID classID, aesOBJ_HANDLE? objectID = null, aesOBJ_HANDLE? ownerObjectID = null, UWORD? maxBlobElements = null)
        {
            var extraParams = new Collection<I24DataType> { classID };
            if (objectID is not null)
            {
                extraParams.Add(objectID);
                if (ownerObjectID is not null)
                {
                    extraParams.Add(ownerObjectID);
                    if (maxBlobElements is not null)
                    {
                        extraParams.Add(maxBlobElements);
                    }
                }
            }

            return base.ExecuteAsync(extraParams, i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NORMAL_ACK);
        }
    }
}
