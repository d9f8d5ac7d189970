/*
 * Test signal choice. None is 0 and the default, and the other two share their numbers with
 * TestType's members.
 */
namespace Evvofen.ObvoRa.Devices.Dna7800
{
    public enum TestSignal
    {
        None = 0,
        Inaudable = 1,
        Audible = 2
    }
}
