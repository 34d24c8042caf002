using System;

namespace Microsoft.CodeAnalysis // note: not System
{
    /// <summary>
    /// Kept internal so the attribute does not leak out of this assembly.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute { } // note: not public
}
