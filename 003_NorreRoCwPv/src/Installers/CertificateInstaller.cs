using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using MT.CastleWindsor.Extensions;
using NorreRo.CwPv.Models;

namespace NorreRo.CwPv.Installers
{
    /// <summary>
    /// Registers the CwPv certificate, which the certificate navigation resolves by its class (one
    /// shared instance, as every screen edits the same certificate); the certificate registers the
    /// module's calculations through its registry as it is built.
    /// </summary>
    public class CertificateInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<ICwPvCertificate, CwPvCertificate>().ImplementedBy<CwPvCertificate>().LifestyleSingleton());
        }
    }
}
