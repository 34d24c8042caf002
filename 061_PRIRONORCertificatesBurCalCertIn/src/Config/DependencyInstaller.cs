using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Common.Domain.Titrators.Config;
using NorreRo.Common.Infrastructure.Installers;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.External.Devices;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Certificate.SpecData;
using System;
namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Config
{
    public class DependencyInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // Checked first because every install step below is an extension call on the
            // container.
            if(container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }
            // Runs the module's installers in this order; type mappers and services are found by
            // scanning this assembly, so classes like the device mapper and
            // AvailableDevicesService are picked up without being listed here.
            container.InstallCertificateStorage()
                    .InstallSpecData<BurCalCertSpecData>()
                    .InstallTemporaryStorage()
                    .InstallCertificatesImport()
                    .InstallRepositories()
                    .InstallEquipment()
                    .InstallDevices()
                    .InstallTypeMappers(GetType().Assembly)
                    .InstallServices(GetType().Assembly);

            // The certificate's end state filed with the device registry (InstallServices gives the service as IService
            // only: 039's ICertificateStateService is no IService); the complete and cancel handlers take it.
            container.Register(Component.For<NorreRo.Common.Application.Titrators.Certificate.Services.ICertificateStateService>()
                .ImplementedBy<PRIRONOR.Certificates.BurCalCert.Infrastructure.External.Certificate.CertificateStateService>()
                .Named("BurCalCertCertificateStateService").LifestyleSingleton());

            // The device registry's model types, read when the customer's devices are listed (as the
            // weighing modules register it).
            container.Register(Component.For<PRIRONOR.ValueMap.EnumConverting.IEnumConverter<PRIRONOR.TD.Contracts.Devices.Enums.DeviceType>>()
                .ImplementedBy<PRIRONOR.TD.Contracts.Devices.Converters.DeviceTypeConverter>().LifestyleSingleton());
        }
    }
}
