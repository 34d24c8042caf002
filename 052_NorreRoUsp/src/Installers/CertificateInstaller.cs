using System.ComponentModel;
using Castle.MicroKernel.Registration;
using Component = Castle.MicroKernel.Registration.Component;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.USP.Models;

namespace NorreRo.Usp.Installers
{
    /// <summary>
    /// Installs the USP certificate when CertificateNavigation installs this (the screens')
    /// assembly: the models' installers first, then the certificate as the run's one certificate,
    /// as the other classic modules register theirs, and the comparer its specification checks the
    /// screens with.
    /// </summary>
    public class CertificateInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Install(FromAssemblyOrdered.Containing<UspCertificate>());

            container.Register(Component.For<ICertificate, IUspCertificate, UspCertificate>()
                .ImplementedBy<UspCertificate>()
                .LifestyleSingleton().Named("Certificate").IsFallback(),
                Component.For<IChangeComparer<INotifyPropertyChanged, UspSpecificationData>>().ImplementedBy<SpecificationChangeComparer>());
        }
    }
}
