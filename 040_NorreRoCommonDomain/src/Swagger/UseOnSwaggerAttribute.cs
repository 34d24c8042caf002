using System;

namespace NorreRo.Common.Domain.Swagger
{
    /// <summary>
    /// Marks a candidate type that is to be shown in the API description of the module.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class UseOnSwaggerAttribute : Attribute
    {
    }
}
