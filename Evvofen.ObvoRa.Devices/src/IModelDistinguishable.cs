/*
 * Contracts for devices whose model can be read and checked against a list of valid models, and,
 * through IModelSettable, changed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices
{
	public interface IModelDistinguishable : IDevice
	{
		#region Properties

		string Model { get; set; }

		#endregion

		#region Accessors

		System.Threading.Tasks.Task<string> GetModelAsync();

		IEnumerable<string> ValidModels { get; }

		#endregion

	}

	public interface IModelSettable : IModelDistinguishable, IDevice
	{
		#region Accessors

		System.Threading.Tasks.Task SetModelAsync(string model);

		#endregion
	}
}
