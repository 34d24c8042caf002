/*
 * Marker attribute with no members, internal to this assembly.
 */
namespace Microsoft.CodeAnalysis
{
  internal sealed class EmbeddedAttribute : System.Attribute { }
}
