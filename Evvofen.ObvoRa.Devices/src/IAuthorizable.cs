/*
 * Contracts for devices that need a login: credentials are properties, LogInAsync reports success
 * as a bool, and the derived interface can change the credentials.
 */
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices
{
	public interface IAuthorizable : IDevice
	{
		string Username   { get; set; }
		string Password   { get; set; }
		bool   IsAuthorized { get; }

		Task<bool> LogInAsync();
		Task LogOutAsync();
	}

	public interface IConfigurableAuthorization : IAuthorizable
	{
		Task SetUserNameAndPasswordAsync(string  userName, string password);
	}
}
