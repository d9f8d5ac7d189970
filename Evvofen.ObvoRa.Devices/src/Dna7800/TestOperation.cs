/*
 * Chooses between Set, which is 0 and the default, and Test, which is 1.
 */
namespace Evvofen.ObvoRa.Devices.Dna7800
{
    public enum TestOperation
    {
        Set = 0,
        Test = 1
    }
}
