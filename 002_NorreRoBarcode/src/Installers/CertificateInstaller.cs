using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using MT.CastleWindsor.Extensions;
using NorreRo.Barcode.Model;

namespace NorreRo.Barcode.Installers
{
    /// <summary>
    /// Registers the barcode certificate, which the certificate navigation resolves by its class
    /// (one shared instance, as every screen edits the same certificate).
    /// </summary>
    public class CertificateInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<BarcodeCertificate>().ImplementedBy<BarcodeCertificate>().LifestyleSingleton());
        }
    }
}
