/*
 * Chooses the Windsor component a typed-factory call resolves. A string first argument is used as
 * the component name; otherwise the base selector's naming rule applies.
 */
using System;
using System.Reflection;
using Castle.Facilities.TypedFactory;

namespace PRIRONOR.TypeMapping.Windsor
{
	public class ByNameDefaultTypedFactoryComponentSelector : DefaultTypedFactoryComponentSelector
    {
        protected override string GetComponentName(MethodInfo method, object[] arguments)
        {
            if (arguments == null)
            {
                throw new ArgumentNullException(nameof(arguments));
            }

            // A null first argument fails the string test, so it also falls back to the base rule.
            if (arguments.Length >= 1
                && arguments[0] is string)
            {
                return (string)arguments[0];
            }
            else
            {
                return base.GetComponentName(method, arguments);
            }
        }
    }
}
