namespace ObvoraUpdateManager.ConfigFiles
{
    /// <summary>
    /// A setting of a delivered configuration file named by the update manifest; Overwrite true
    /// lets the delivered value replace the local one when the files are merged.
    /// </summary>
    public class ConfigUpdateEntry
    {
        public ConfigUpdateEntry(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }
        public string Value { get; }
        public bool Overwrite { get; set; }
    }
}
