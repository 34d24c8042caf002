// Stand-in for the PRIRONOR.CastleWindsor.Extensions library (not served by NuGet): the
// attributes that the wiring helpers and FromAssemblyOrdered read.
using System;

namespace PRIRONOR.CastleWindsor.Extensions
{
    /// <summary>
    /// Marks a property that ResolveRequiredDependencies must fill.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class MustWireAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a property whose value gets its own properties wired too (with DoNotWire the
    /// property itself is left as it is).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class WireDescendantsAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks the entry installer of an assembly; FromAssemblyOrdered runs it before the others.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class EntryInstallerAttribute : Attribute
    {
    }
}
