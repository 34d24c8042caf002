using System;

namespace PRIRONOR.Certificates.Shared.Attributes
{
    /// <summary>
    /// Marks a property that is mapped to the structure its class names with <see cref="MappedStructureAttribute"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class MappedPropertyAttribute : Attribute
    {
    }
}
