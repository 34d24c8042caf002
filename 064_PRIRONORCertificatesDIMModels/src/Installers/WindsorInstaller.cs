using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions;

namespace PRIRONOR.Certificates.DIM.Models.Installers
{
    /// <summary>
    /// Registers the dimensioning certificate, which the screens' certificate installer installs
    /// this assembly for and the certificate navigation resolves by its class: one shared instance
    /// per run, as every screen edits the same certificate.
    /// </summary>
    public class WindsorInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(Component.For<DimensioningCertificate>().LifestyleSingleton());
        }
    }
}
