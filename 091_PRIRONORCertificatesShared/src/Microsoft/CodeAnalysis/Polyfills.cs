/*
 * Declares, internal to this assembly, the attribute types C# uses to record embedded types,
 * read-only members, nullability annotations and ref-safety rules. Each constructor only stores
 * its argument and checks nothing.
 */
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Reserved to be used by the compiler for tracking metadata.
    /// This class should not be used by developers in source code.
    /// </summary>
    internal sealed class IsReadOnlyAttribute : Attribute
    {
    }

    [System.AttributeUsage(
        System.AttributeTargets.Class |
        System.AttributeTargets.Property |
        System.AttributeTargets.Field |
        System.AttributeTargets.Event |
        System.AttributeTargets.Parameter |
        System.AttributeTargets.ReturnValue |
        System.AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableAttribute : System.Attribute
    {
        /// <summary>
        /// Wraps the single byte in a one-element array, so NullableFlags holds an array whichever
        /// constructor ran; for example a = 1 gives { 1 }.
        /// </summary>
        public NullableAttribute(byte a)
        {
            NullableFlags = new[] { a };
        }
        /// <summary>
        /// Stores the caller's array reference, not a copy, so later writes to that array show
        /// through NullableFlags.
        /// </summary>
        public NullableAttribute(byte[] a)
        {
            NullableFlags = a;
        }
    }

    [System.AttributeUsage(
        System.AttributeTargets.Class |
        System.AttributeTargets.Struct |
        System.AttributeTargets.Method |
        System.AttributeTargets.Interface |
        System.AttributeTargets.Delegate,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableContextAttribute : System.Attribute
    {
        public NullableContextAttribute(byte a)
        {
            Flag = a;
        }
    }

    [System.AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>
        /// Version takes the number as passed; no range is checked.
        /// </summary>
        public RefSafetyRulesAttribute(int a)
        {
            Version = a;
        }
    }
}
