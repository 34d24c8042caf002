using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using MT.CastleWindsor.Extensions;
using NorreRo.CLV.Models;

namespace NorreRo.CLV.Installers
{
    /// <summary>
    /// Registers the legal-inspection certificate, which the certificate navigation resolves by its
    /// class (one shared instance, as every screen edits the same certificate); the certificate
    /// registers the module's tolerance and uncertainty services through its registry as it is built.
    /// </summary>
    public class CertificateInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<ICLVCertificate, CLVCertificate>().ImplementedBy<CLVCertificate>().LifestyleSingleton());
        }
    }
}
