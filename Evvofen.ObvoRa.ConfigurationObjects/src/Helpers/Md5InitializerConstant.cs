/*
 * Holds the four standard MD5 starting state words; they are typed uint because several exceed the
 * int range.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Helpers
{
    public enum Md5InitializerConstant : uint
    {
        A = 0x67452301,
        B = 0xefcdab89,
        C = 0x98badcfe,
        D = 0x10325476
    }
}
