/*
 * Validates a local controller's DHCP range: both ends must be present, and the low address must
 * not come after the high one. Addresses are parsed and packed into integers for the comparison,
 * and checks stop at the first failure.
 */
using System.ComponentModel.DataAnnotations;
using System.Net;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators.Controllers
{
	public class LocalDhcpValidator
	{
		public static ValidationResult ValidateLocalController(Evvofen.ObvoRa.ConfigurationObjects.Controllers.LocalVacsController system)
		{
			if (system.DhcpLowRange == null)
				return new ValidationResult(ApplicationStrings.Error_MustProvideStartRange, new[] { "DhcpLowRange" });

			if (system.DhcpHighRange == null)
				return new ValidationResult(ApplicationStrings.Error_MustProvideDhcpEndRange, new[] { "DhcpHighRange" });

			// Equal ends pass; only a positive comparison counts as out of order.
			if (CompareIps(system.DhcpLowRange, system.DhcpHighRange) > 0)
				return new ValidationResult(ApplicationStrings.Error_DhcpRangeOutOfOrder, new[] {"DhcpLowRange", "DhcpHighRange"});

			return ValidationResult.Success;
		}

		private static int ToInteger(IPAddress ip)
		{
			var octets = ip.GetAddressBytes();
			return (octets[0] << 24) | (octets[1] << 16) | (octets[2] << 8) | octets[3];
		}

		private static int CompareIps(string ip1, string ip2)
		{
			var i1 = ToInteger(IPAddress.Parse(ip1));
			var i2 = ToInteger(IPAddress.Parse(ip2));
			return ((i1 - i2) >> 31) | (int)((uint)(-(i1 - i2)) >> 31);
		}
	}
}
