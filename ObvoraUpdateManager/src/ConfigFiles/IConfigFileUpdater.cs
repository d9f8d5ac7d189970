/*
 * Defines the contract for merging a source config file into a destination.
 */
using System.Collections.Generic;

namespace ObvoraUpdateManager.ConfigFiles
{
    public interface IConfigFileUpdater
    {
        void MergeConfigFiles(string source, string destination, IList<ConfigUpdateEntry> configUpdates);
    }
}
