/*
 * Defines internal attribute types under the names the C# compiler uses to record nullable
 * annotations in metadata; each keeps its constructor argument in a public readonly field.
 */
namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Marker attribute with no members.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}

namespace System.Runtime.CompilerServices
{

    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Event | System.AttributeTargets.Field | System.AttributeTargets.GenericParameter | System.AttributeTargets.Parameter | System.AttributeTargets.Property | System.AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : System.Attribute
    {
        /// <summary>
        /// A single byte becomes a one-element flag array, so 2 gives { 2 }.
        /// </summary>
        public NullableAttribute(byte a) => this.NullableFlags = new byte[] { a };

        /// <summary>
        /// Keeps the caller's array reference as is.
        /// </summary>
        public NullableAttribute(byte[] a) => this.NullableFlags = a;

        public readonly byte[] NullableFlags;
    }

    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Delegate | System.AttributeTargets.Interface | System.AttributeTargets.Method | System.AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : System.Attribute
    {
        public NullableContextAttribute(byte a) => this.Flag = a;

        public readonly byte Flag;
    }
}
