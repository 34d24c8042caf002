#nullable enable
namespace Microsoft.CodeAnalysis;

/// <summary>
/// Applying this attribute to a type definition prevents accessing that type from outside the declaring assembly.
/// </summary>
internal sealed class EmbeddedAttribute : System.Attribute
{
}
