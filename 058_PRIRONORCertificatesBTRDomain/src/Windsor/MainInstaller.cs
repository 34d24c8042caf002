using System;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using Castle.Windsor.Installer;
using PRIRONOR.Certificates.BTR.Domain.Factories.Impl;
using PRIRONOR.Certificates.BTR.Domain.Repositories.Impl;
using PRIRONOR.Certificates.BTR.Domain.Services.Impl;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Repositories.Impl;
using PRIRONOR.Certificates.Shared.Windsor.Extensions;
using PRIRONOR.Certificates.Shared.Windsor.Installers;

namespace PRIRONOR.Certificates.BTR.Domain.Windsor
{
    /// <summary>
    /// The BTR domain: the DDD core and shared services it stands on, its specifications, rounding rules, repositories
    /// (in memory, one certificate per run), factories, services and weight set reviewers.
    /// </summary>
    public class MainInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));

            container.Install(
                FromAssembly.Containing<PRIRONOR.Certificates.DDD.Core.Windsor.Installers.RootInstaller>(),
                FromAssembly.Containing<SharedInstaller>());

            container.RegisterRoundingService(GetType().Assembly);

            container.Register(
                Classes.FromThisAssembly().BasedOn(typeof(ISpecification<>)).WithServiceAllInterfaces().LifestyleSingleton(),
                Classes.FromThisAssembly().BasedOn(typeof(ISpecification<,>)).WithServiceAllInterfaces().LifestyleSingleton(),
                Classes.FromThisAssembly().InNamespace(typeof(CertificateRepository).Namespace).WithServiceAllInterfaces().LifestyleSingleton(),
                Classes.FromThisAssembly().InNamespace(typeof(CustomerFactory).Namespace).WithServiceAllInterfaces().LifestyleSingleton(),
                Classes.FromThisAssembly().InNamespace(typeof(TestLoadService).Namespace)
                    .If(t => t != typeof(NominalTestLoad)).WithServiceAllInterfaces().LifestyleSingleton(),
                Classes.FromThisAssembly().BasedOn(typeof(IReviewer<>)).WithServiceBase().LifestyleSingleton(),
                Classes.FromThisAssembly().BasedOn(typeof(Reviewer<,>)).WithServiceBase().LifestyleSingleton(),
                Component.For<ICertificateIdValidator>().ImplementedBy<DefaultCertificateIdValidator>().IsFallback().LifestyleSingleton());
        }
    }
}
