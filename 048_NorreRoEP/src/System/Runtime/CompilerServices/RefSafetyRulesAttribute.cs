/*
 * A module-level attribute, allowed once per module and not inherited, that stores its integer
 * constructor argument in Version.
 */
namespace System.Runtime.CompilerServices;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
internal sealed partial class RefSafetyRulesAttribute : Attribute
{
    public RefSafetyRulesAttribute(int e)
    {
        Version = e;
    }
}
