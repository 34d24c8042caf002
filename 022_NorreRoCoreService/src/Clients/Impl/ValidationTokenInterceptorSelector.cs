/*
 * Tells the Castle Windsor container to add ValidationTokenInterceptor to components whose
 * implementation type derives, at any depth, from WCF's ClientBase<T>.
 */
using System.Linq;
using Castle.Core;
using Castle.MicroKernel.Proxy;

namespace NorreRo.Core.Service.Clients.Impl
{
    public class ValidationTokenInterceptorSelector : IModelInterceptorsSelector
    {
        public bool HasInterceptors(ComponentModel model)
        {
            return IsClientBase(model.Implementation);
        }

        private static bool IsClientBase(System.Type type)
        {
            // Walks the base types, so a class declared as Foo : ClientBase<IBar> matches at its
            // base class, not at Foo itself.
            for (var t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.ServiceModel.ClientBase<>))
                    return true;
            }
            return false;
        }

        public InterceptorReference[] SelectInterceptors(ComponentModel model, InterceptorReference[] interceptors)
        {
            var result = interceptors.ToList();
            // The interceptors already selected keep their order, and this one is added at the
            // end.
            result.Add(new InterceptorReference(typeof(ValidationTokenInterceptor)));

            return result.ToArray();
        }
    }
}
