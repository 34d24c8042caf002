/*
 * Attribute storing one nullability flag byte for the type, method or delegate it marks, applied
 * at most once.
 */
#nullable enable
namespace System.Runtime.CompilerServices
{
  [AttributeUsage(
    AttributeTargets.Class |
    AttributeTargets.Struct |
    AttributeTargets.Method |
    AttributeTargets.Interface |
    AttributeTargets.Delegate,
    AllowMultiple = false,
    Inherited = false)]
  internal sealed class NullableContextAttribute : Attribute
  {
    public readonly byte Flag;

    public NullableContextAttribute(byte a) => Flag = a;
  }
}
