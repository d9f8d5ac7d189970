/*
 * Test kinds. No member is 0, so a default TestType value has no name.
 */
namespace Evvofen.ObvoRa.Devices.Dna7800
{
    public enum TestType
    {
        Inaudible = 1,
        Audible = 2
    }
}
