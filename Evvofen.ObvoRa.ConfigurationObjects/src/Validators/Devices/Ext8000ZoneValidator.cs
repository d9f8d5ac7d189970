/*
 * Validates an Ext8000Zone by requiring NodeID and then EntryCode to have values, returning the
 * first missing one's message or Success.
 */
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices
{
	public class Ext8000ZoneValidator
	{
		public static ValidationResult ValidateExt8000Zone(Ext8000Zone z)
		{
			if (!z.NodeID.HasValue)
				return new ValidationResult("Must provide a Node ID");
			if (!z.EntryCode.HasValue)
				return new ValidationResult("Must provide an Entry Code");

			return ValidationResult.Success;
		}
	}
}
