/*
 * Declares an internal IsReadOnly attribute, which the C# compiler uses to mark readonly structs
 * and in parameters.
 */
#pragma warning disable 1591

namespace System.Runtime.CompilerServices
{
    internal sealed class IsReadOnlyAttribute : Attribute
    {
    }
}
