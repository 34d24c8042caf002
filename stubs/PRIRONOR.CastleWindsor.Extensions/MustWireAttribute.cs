// Stand-in for the PRIRONOR.CastleWindsor.Extensions library (not served by NuGet): marks a
// property that ResolveRequiredDependencies must fill.
using System;

namespace PRIRONOR.CastleWindsor.Extensions
{
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class MustWireAttribute : Attribute
    {
    }
}
