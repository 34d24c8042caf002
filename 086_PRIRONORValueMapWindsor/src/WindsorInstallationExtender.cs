/*
 * Offers a container extension that runs RootInstaller to register the enum description reader
 * mapping.
 */
using System;
using Castle.Windsor;

namespace PRIRONOR.ValueMap.Windsor
{
    public static class WindsorInstallationExtender
    {
        public static IWindsorContainer EnableTypeMapping(this IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            container.Install(new RootInstaller());
            // Returning the same container lets registration calls be chained.
            return container;
        }
    }
}
