/*
 * Exposes container-based dependency resolution for an already-created object through an
 * interface, passing the work to container extension methods after rejecting null input.
 */
using System;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions;

namespace PRIRONOR.Certificates.Common.Utils {
    public class PropertyResolverService : IPropertyResolverService {
        private IWindsorContainer _container;

        public PropertyResolverService(IWindsorContainer container) {
            _container = container;
        }

        /// <summary>
        /// Both methods throw ArgumentNullException before touching the container, so the
        /// extensions never receive null; they differ only in which extension they call.
        /// </summary>
        public void ResolveDependencies(object objectToResolve) {
            if (objectToResolve == null) {
                throw new ArgumentNullException("objectToResolve");
            }
            _container.ResolveDependencies(objectToResolve);
        }

        public void ResolveRequiredDependencies(object objectToResolve) {
            if (objectToResolve == null) {
                throw new ArgumentNullException("objectToResolve");
            }
            _container.ResolveRequiredDependencies(objectToResolve);
        }
    }
}
