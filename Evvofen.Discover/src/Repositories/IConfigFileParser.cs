/*
 * Converts config file text to categorized entries and back, with both directions keyed by device
 * type and file type.
 */
using System.Collections.Generic;
using Evvofen.Discover.ViewModels.Operations;

namespace Evvofen.Discover.Repositories
{
	public interface IConfigFileParser
	{
		IEnumerable<ConfigCategoryViewModel> GetConfigEntries(string deviceType, string fileType, string configFileContents);
		string BuildConfigFile(string deviceType, string fileType, IEnumerable<ConfigCategoryViewModel> configEntries);
	}
}
