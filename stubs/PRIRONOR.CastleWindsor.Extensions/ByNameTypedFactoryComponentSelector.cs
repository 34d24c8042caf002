// Stand-in for the PRIRONOR.CastleWindsor.Extensions library (not served by NuGet): a typed
// factory selector that takes a string first argument as the component name.
using System.Reflection;
using Castle.Facilities.TypedFactory;

namespace PRIRONOR.CastleWindsor.Extensions
{
    public class ByNameTypedFactoryComponentSelector : DefaultTypedFactoryComponentSelector
    {
        protected override string GetComponentName(MethodInfo method, object[] arguments)
        {
            if (arguments != null && arguments.Length >= 1 && arguments[0] is string name)
            {
                return name;
            }

            return base.GetComponentName(method, arguments);
        }
    }
}
