/*
 * Requires an SNMP endpoint to have a port, a community and an IP, checked in that order, and
 * returns the first error found.
 */
using System.ComponentModel.DataAnnotations;

using Evvofen.ObvoRa.ConfigurationObjects.Resources;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators
{
    public class EndpointValidator
    {
        public static ValidationResult ValidateEndpoint(SNMPEndpoint ep)
        {
            if (ep.Port == null)
                return new ValidationResult(ApplicationStrings.errNoPort);
            else if (ep.Community == "")
                return new ValidationResult(ApplicationStrings.errNoCommunity);
            else if (ep.IP == null)
                return new ValidationResult(ApplicationStrings.ttNoIP);

            return ValidationResult.Success;
        }
    }
}
