using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Vsc.Processes.Implementations;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.VSC.Calculations;
using PRIRONOR.Certificates.VSC.Calculations.Impl;
using PRIRONOR.Certificates.VSC.Models;
using PRIRONOR.Certificates.VSC.Processes;

namespace NorreRo.Vsc.Installers
{
    /// <summary>
    /// Registers the vehicle scale certificate, which the certificate navigation resolves by its class
    /// (one shared instance, as every screen edits the same certificate), with the tolerance lookup and
    /// the uncertainty calculations it is built with.
    /// </summary>
    public class CertificateInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<IVsCertificate, VsCertificate>().ImplementedBy<VsCertificate>().LifestyleSingleton(),
                Component.For<IApplicableTolerancesProcess>().ImplementedBy<ApplicableTolerancesProcess>().LifestyleSingleton(),
                Component.For<IUncertaintyCalculations>().ImplementedBy<UncertaintyCalculations>().LifestyleSingleton(),
                Component.For<IUncertaintyComponents>().ImplementedBy<UncertaintyComponents>().LifestyleSingleton());
        }
    }
}
