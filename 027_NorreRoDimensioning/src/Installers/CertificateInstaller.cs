/*
 * Registers dimensioning certificate support in a Castle Windsor container. It runs every
 * installer found in the assembly that defines DimensioningCertificate, then maps
 * ICertificateFactory to DimensioningCertificateFactory.
 */
namespace NorreRo.Dimensioning.Installers
{
    using System;

    using Castle.MicroKernel.Registration;
    using Castle.MicroKernel.SubSystems.Configuration;
    using Castle.Windsor;

    using NorreRo.Core.Processes;
    using NorreRo.Dimensioning.Process.Implementation;

    using MT.CastleWindsor.Extensions;
    using PRIRONOR.Certificates.DIM.Models;

    public class CertificateInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            container.Install(Castle.Windsor.Installer.FromAssembly.Containing<DimensioningCertificate>());

            // With the singleton lifestyle, every resolve of ICertificateFactory returns the same
            // factory instance, which holds no fields of its own.
            container.Register(
                Component.For<ICertificateFactory>().ImplementedBy<DimensioningCertificateFactory>().LifestyleSingleton());
        }
    }
}
