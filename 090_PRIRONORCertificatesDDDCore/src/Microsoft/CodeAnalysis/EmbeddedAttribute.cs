#pragma warning disable 1591

// ReSharper disable once CheckNamespace
namespace Microsoft.CodeAnalysis
{
    using System;

    /// <summary>
    /// Indicates that code is syntactically copied from some dll(s) into another.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
