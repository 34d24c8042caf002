/*
 * Attribute carrying a byte array of nullability flags for the member it marks.
 */
#nullable enable
namespace System.Runtime.CompilerServices
{
  [AttributeUsage(
    AttributeTargets.Class |
    AttributeTargets.Property |
    AttributeTargets.Field |
    AttributeTargets.Event |
    AttributeTargets.Parameter |
    AttributeTargets.ReturnValue |
    AttributeTargets.GenericParameter,
    AllowMultiple = false,
    Inherited = false)]
  internal sealed class NullableAttribute : Attribute
  {
    public readonly byte[] NullableFlags;

    public NullableAttribute(byte a) => NullableFlags = new byte[] { a };
    /// <summary>
    /// The single-byte constructor wraps its value in a one-element array, so readers can always
    /// treat NullableFlags as an array.
    /// </summary>
    public NullableAttribute(byte[] a) => NullableFlags = a;
  }
}
