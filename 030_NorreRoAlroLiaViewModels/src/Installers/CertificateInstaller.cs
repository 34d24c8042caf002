using System.ComponentModel;
using Component = Castle.MicroKernel.Registration.Component;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.AlroLia.Processes.Implementations;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.ALROLIA.Calculations;
using PRIRONOR.Certificates.ALROLIA.Calculations.Impl;
using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.ALROLIA.Models.Specification;
using PRIRONOR.Certificates.ALROLIA.Processes;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.AlroLia.Installers
{
    /// <summary>
    /// Registers the ALROLIA certificate, which the certificate navigation resolves by its class (one
    /// shared instance, as every screen edits the same certificate), with the tolerance lookup and the
    /// uncertainty calculations it is built with, and the comparer its specification checks the screens with.
    /// </summary>
    public class CertificateInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<IOVscCertificate, AlroLiaCertificate>().ImplementedBy<AlroLiaCertificate>().LifestyleSingleton(),
                Component.For<IApplicableTolerancesProcess>().ImplementedBy<ApplicableTolerancesProcess>().LifestyleSingleton(),
                Component.For<IUncertaintyCalculations>().ImplementedBy<UncertaintyCalculations>().LifestyleSingleton(),
                Component.For<IUncertaintyComponents>().ImplementedBy<UncertaintyComponents>().LifestyleSingleton(),
                Component.For<IChangeComparer<INotifyPropertyChanged, AlroLiaSpecificationData>>().ImplementedBy<SpecificationChangeComparer>());
        }
    }
}
