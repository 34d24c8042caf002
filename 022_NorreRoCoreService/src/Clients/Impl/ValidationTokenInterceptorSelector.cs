using System.Linq;
using Castle.Core;
using Castle.MicroKernel.Proxy;

namespace NorreRo.Core.Service.Clients.Impl
{
    /// <summary>
    /// Decides which components get the validation token interceptor.
    /// </summary>
    public class ValidationTokenInterceptorSelector : IModelInterceptorsSelector
    {
        public bool HasInterceptors(ComponentModel model)
        {
            return model.Implementation.IsAssignableFrom(typeof(System.ServiceModel.ClientBase<>));
        }

        /// <summary>
        /// The token interceptor is appended after any interceptors already selected, so those run
        /// before it.
        /// </summary>
        public InterceptorReference[] SelectInterceptors(ComponentModel model, InterceptorReference[] interceptors)
        {
            var result = interceptors.ToList();
            result.Add(new InterceptorReference(typeof(ValidationTokenInterceptor)));

            return result.ToArray();
        }
    }
}
