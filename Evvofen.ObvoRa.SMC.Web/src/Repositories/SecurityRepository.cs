/*
 * Returns the calling user's Windows account name from a WCF operation context, or null when there
 * is no security context.
 */
using System.ServiceModel;

namespace Evvofen.ObvoRa.SMC.Web.Repositories
{
    public class SecurityRepository
    {
        public string GetUserName(OperationContext opContext)
        {
            return opContext.ServiceSecurityContext?.WindowsIdentity.Name;
        }
    }
}
