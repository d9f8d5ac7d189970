/*
 * Contract for devices that accept a configuration file as text, with an extension filter for
 * picking the file.
 */
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices
{
	public interface IConfigFileUpdatable : IDevice
	{
		#region Methods

		System.Threading.Tasks.Task UpdateConfigFileAsync(string fileContents);

		#endregion

		#region Properties

		string ConfigFileExtensionFilter { get; }

		#endregion
	}
}
