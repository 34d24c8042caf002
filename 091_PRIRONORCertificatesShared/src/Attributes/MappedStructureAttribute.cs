using System;

namespace PRIRONOR.Certificates.Shared.Attributes
{
    /// <summary>
    /// Names the structure that the marked class's <see cref="MappedPropertyAttribute"/> properties are mapped to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class MappedStructureAttribute : Attribute
    {
        public MappedStructureAttribute(Type structureType)
        {
            StructureType = structureType ?? throw new ArgumentNullException(nameof(structureType));
        }

        public Type StructureType { get; }
    }
}
