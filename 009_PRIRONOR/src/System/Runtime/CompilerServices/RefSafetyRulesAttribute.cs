/*
 * A module-level attribute, allowed once and not inherited, that stores the single integer version
 * passed to its constructor.
 */
using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    // note: not public
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int i) => Version = i;
    }
}
