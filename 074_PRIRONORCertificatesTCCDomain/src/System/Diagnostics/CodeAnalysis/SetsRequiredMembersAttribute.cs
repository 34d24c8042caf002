/*
 * Defines the compiler attribute that marks constructors as setting every required member,
 * internal to this assembly.
 */
namespace System.Diagnostics.CodeAnalysis
{
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false, Inherited = false)]
    internal sealed class SetsRequiredMembersAttribute : Attribute
    {
        public SetsRequiredMembersAttribute()
        {
        }
    }
}
