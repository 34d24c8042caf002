using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using MT.CastleWindsor.Extensions;
using NorreRo.Core;
using PRIRONOR.Certificates.XrPv.XrPvModels;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;

namespace NorreRo.XrPv.Installers
{
    /// <summary>
    /// Registers the X-ray performance verification certificate, which the certificate navigation
    /// resolves by its class (one shared instance, as every screen edits the same certificate), and
    /// the module's processes through its registry.
    /// </summary>
    public class CertificateInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<IXrPvCertificate, XrPvCertificate>().ImplementedBy<XrPvCertificate>().LifestyleSingleton());
            Proxy.Current.Register<XrPvRegistry>();
        }
    }
}
