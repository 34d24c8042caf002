/*
 * Registers this module's services in a Castle Windsor container, after first running the
 * installers from the assembly that holds the common WindsorInstaller. The calculation services
 * are transient, while the certificate and the GWP data provider are singletons.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.ACC.Calculations;
using PRIRONOR.Certificates.ACC.Calculations.Impl;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Windsor.Installers;
using AutoMapper;
using PRIRONOR.ValueMap.Windsor;

namespace PRIRONOR.Certificates.ACC.Installers
{
    public class WindsorInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            // Runs before the registrations below, so the common components are already in the
            // container when this module's components are added.
            container.Install(
                FromAssemblyOrdered.Containing<Common.Windsor.Installers.WindsorInstaller>());

            container.EnableTypeMapping().Register(
                Component.For<IUncertaintyCalculations>().ImplementedBy<UncertaintyCalculations>().LifestyleTransient(),
                Component.For<IUncertaintyComponents>().ImplementedBy<UncertaintyComponents>().LifestyleTransient(),

                Component.For<IAccCertificate, AccCertificate>()
                    .ImplementedBy<AccCertificate>()
                    .LifestyleSingleton(),

                Component.For<IAccGwpDataProvider>().ImplementedBy<AccGwpDataProvider>().LifestyleSingleton(),

                Classes.FromThisAssembly()
                    .BasedOn<Profile>()
                    .WithServiceBase()
                    .LifestyleSingleton()
            );
        }
    }
}
