/*
 * Declares an internal SetsRequiredMembers attribute for constructors, which the C# compiler reads
 * as the constructor setting every required member.
 */
#pragma warning disable 1591

// ReSharper disable once CheckNamespace
namespace System.Diagnostics.CodeAnalysis
{
    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false, Inherited = false)]
    internal sealed class SetsRequiredMembersAttribute : Attribute
    {
    }
}
