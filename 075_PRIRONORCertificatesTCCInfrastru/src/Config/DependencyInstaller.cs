using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Common.Domain.Titrators.Config;
using NorreRo.Common.Infrastructure.Installers;
using PRIRONOR.Certificates.TCC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.SpecData.Models;
using System;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Config
{
    public class DependencyInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // Each extension returns the same container, so the registrations run in this chain
            // order. The three scanning steps use this assembly, so moving the installer changes
            // what they pick up.
            container.InstallCertificateStorage()
                .InstallSpecData<TccSpecData>()
                .InstallTemporaryStorage()
                .InstallNotificationHandlers()
                .InstallAudit()
                .InstallEquipment()
                .InstallTypeMappers(this.GetType().Assembly)
                .InstallRepositories(this.GetType().Assembly)
                .InstallServices(this.GetType().Assembly);

            // The certificate's end state filed with the device registry (InstallServices gives no ICertificateStateService:
            // 039's interface is no IService); the suspend, complete and cancel handlers take it.
            container.Register(Component.For<NorreRo.Common.Application.Titrators.Certificate.Services.ICertificateStateService>()
                .ImplementedBy<PRIRONOR.Certificates.TCC.Infrastructure.External.Services.CertificateStateService>().LifestyleSingleton());

            // Open generic singleton: one in-memory repository per closed type pair, shared for
            // the whole container lifetime.
            container.Register(Component.For(typeof(IAggregateCollectionRepository<,>)).ImplementedBy(typeof(InMemoryAggregateCollectionRepository<,>)).LifestyleSingleton());

            // The device registry's model types, read when the customer's devices are listed (as the
            // weighing modules register it).
            container.Register(Component.For<PRIRONOR.ValueMap.EnumConverting.IEnumConverter<PRIRONOR.TD.Contracts.Devices.Enums.DeviceType>>()
                .ImplementedBy<PRIRONOR.TD.Contracts.Devices.Converters.DeviceTypeConverter>().LifestyleSingleton());
        }
    }
}
