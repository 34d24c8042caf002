/*
 * Registers ImportedCertificateCloningService as a transient ICertificateCloningService named
 * FLV-ImportedCertificateCloning, so a fresh instance is built on each resolution and callers can
 * select it by that name.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.FLV.Services;
using NorreRo.FLV.Services.Implementations;
using MT.CastleWindsor.Extensions;

namespace NorreRo.FLV.Installers.Services
{
    public class ServicesInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<ICertificateCloningService>()
                    .ImplementedBy<ImportedCertificateCloningService>()
                    .Named("FLV-ImportedCertificateCloning")
                    .LifestyleTransient()
            );
        }
    }
}
