/*
 * Exposes a read-only element name string to implementers.
 */
namespace NorreRo.Core.Common
{
    public interface INamedElement
    {
        string ElementName { get; }
    }
}
