/*
 * Wires the titrator certificate services into a Windsor container. It first runs the installers
 * found in the assembly that holds TitratorCertificate. It then registers one TitratorCertificate
 * singleton that serves all three certificate service types, and a singleton device initializer.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;
using NorreRo.Titrator.Processes.Implementation;

namespace NorreRo.Titrator.Installers
{
    public class CertificateInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Install(FromAssemblyOrdered.Containing<TitratorCertificate>());

            // IsFallback makes any other non-fallback registration for these services take
            // precedence over this one, which is named Certificate.
            container.Register(Component.For<ICertificate, ITitratorCertificate, TitratorCertificate>()
                .ImplementedBy<TitratorCertificate>()
                .LifestyleSingleton().Named("Certificate").IsFallback());

            container.Register(Component.For<ITitratorDeviceInitializer>().ImplementedBy<TitratorDeviceInitializer>()
                .LifestyleSingleton());

            Classes.FromThisAssembly()
                .BasedOn<AutoMapper.Profile>()
                .WithServiceBase()
                .LifestyleSingleton();
        }
    }
}
