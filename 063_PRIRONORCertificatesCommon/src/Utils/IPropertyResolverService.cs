/*
 * Two entry points that resolve dependencies on a given object.
 */
namespace PRIRONOR.Certificates.Common.Utils {
    public interface IPropertyResolverService {
        void ResolveDependencies(object objectToResolve);
        void ResolveRequiredDependencies(object objectToResolve);
    }
}
