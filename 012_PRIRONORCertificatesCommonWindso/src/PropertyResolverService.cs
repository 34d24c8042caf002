/*
 * Wraps the Windsor container behind IPropertyResolverService, so callers can have dependencies
 * filled in on an object they already hold without referencing the container.
 */
using System;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.Utils;
using Castle.Windsor;
namespace PRIRONOR.Certificates.Common.Windsor
{
    public class PropertyResolverService : IPropertyResolverService
    {
        private IWindsorContainer _container;
        public PropertyResolverService(IWindsorContainer container)
        {
          _container = container;
        }
        /// <summary>
        /// Both methods throw ArgumentNullException on null before passing the object to the
        /// container extension methods.
        /// </summary>
        public void ResolveDependencies(Object objectToResolve )
        {
          if(objectToResolve == null)
          {
              throw new ArgumentNullException("objectToResolve");
          }
          _container.ResolveDependencies(objectToResolve);
        }
        public void ResolveRequiredDependencies(Object objectToResolve)
        {
          if(objectToResolve == null)
          {
              throw new ArgumentNullException("objectToResolve");
          }
          _container.ResolveRequiredDependencies(objectToResolve);
        }
    }
}
