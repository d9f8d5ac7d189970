/*
 * Chooses static or DHCP addressing. The display names come localized from ApplicationStrings.
 */
using System.ComponentModel.DataAnnotations;

namespace Evvofen.Discover.ViewModels.Operations
{
	public enum AddressingMode
	{
		[Display(Name = "Static", ResourceType = typeof(Resources.ApplicationStrings))]
		Static,

		[Display(Name = "Dhcp", ResourceType = typeof(Resources.ApplicationStrings))]
		Dhcp
	}
}
