/*
 * Registers, as singletons, every class in this assembly that sits in the namespace of
 * ICustomerFactory or any namespace below it, exposing each under all the interfaces it
 * implements.
 */
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.Certificates.TCC.Domain.Factories;
using System;

namespace PRIRONOR.Certificates.TCC.Domain.Config
{
    public class FactoriesInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            string factoriesNs = typeof(ICustomerFactory).Namespace;
            container.Register(Classes.FromThisAssembly().InNamespace(factoriesNs, true).WithServiceAllInterfaces().LifestyleSingleton());
        }
    }
}
