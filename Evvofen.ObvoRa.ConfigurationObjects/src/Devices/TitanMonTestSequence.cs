/*
 * Numbered choices of test tone frequency for a monitor test.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public enum TitanMonTestSequence
    {
		Freq20KHz = 1,
		Freq1KHz = 2,
		Freq400Hz = 3,
    }
}
