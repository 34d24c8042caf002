/*
 * Sets up the certificate side of the container. It first runs the installers from the
 * PCCCertificate assembly. It then registers the certificate as one shared singleton and the
 * per-device models as transients, so every resolve gets a new object. The model factories are
 * singletons that resolve those transients on demand. Finally, every AutoMapper Profile from both
 * assemblies is registered for the type mapper.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Models.MeasurementReadingPart;
using PRIRONOR.Certificates.PCC.Models.SystemPart;
using PRIRONOR.Certificates.PCC.Specification;
using PRIRONOR.Certificates.PCC.Factories;
using NorreRo.PCC.Factories.Implementations;
using NorreRo.PCC.ViewModels.Conductivity;
using NorreRo.PCC.ViewModels.Factories;
using NorreRo.Core;
using AutoMapper;
using Castle.Facilities.TypedFactory;
using PRIRONOR.Certificates.PCC.Contracts;

namespace NorreRo.PCC.Installers
{
    public class CertificateInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            // Runs before the registrations below, so components registered by those installers
            // already exist when this method adds its own.
            container.Install(FromAssemblyOrdered.Containing<PCCCertificate>());
            // One singleton instance serves ICertificate, IPCCCertificate and PCCCertificate, so
            // all three resolve to the same certificate. IsFallback means any other component
            // registered for these services is chosen instead of this one.
            container.Register(Component.For<ICertificate, IPCCCertificate, PCCCertificate>().ImplementedBy<PCCCertificate>()
                                        .LifestyleSingleton().Named("Certificate").IsFallback());

            // Transient lifestyle matters here: PCCCustomerFactory maps each device's customer
            // into a freshly resolved instance. Under a singleton, every device would write into
            // one shared object.
            container.Register(Component.For<IPCCCustomer, PCCCustomer>().ImplementedBy<PCCCustomer>().LifestyleTransient());

            container.Register(Component.For<IPCCDevice, PCCDevice>().ImplementedBy<PCCDevice>().LifestyleTransient());

            // Transient for the same reason: the specification data factory resolves new
            // PCCSpecificationData whenever stored data is missing or unreadable.
            container.Register(Component.For<IPCCSpecificationData, PCCSpecificationData>().ImplementedBy<PCCSpecificationData>().LifestyleTransient());
            container.Register(Component.For<PCCSpecDataCustomer>().ImplementedBy<PCCSpecDataCustomer>().LifestyleTransient());
            // No implementation is given. Windsor's typed factory facility generates
            // ICertificateDataFactory, so that facility has to be added to the container.
            container.Register(Component.For<ICertificateDataFactory>().AsFactory().LifestyleSingleton());
            // These factories are singletons that hold only their injected mapper, ARM service and
            // logger. They resolve a new model for every call.
            container.Register(Component.For<IPCCCustomerFactory>().ImplementedBy<PCCCustomerFactory>().LifestyleSingleton());
            container.Register(Component.For<IPCCDeviceFactory>().ImplementedBy<PCCDeviceFactory>().LifestyleSingleton());
            container.Register(Component.For<IPCCSpecificationDataFactory>().ImplementedBy<PCCSpecificationDataFactory>().LifestyleSingleton());

            // System-part models are transient, so each part entry gets its own instance.
            container.Register(Component.For<SystemDefinitionData>().ImplementedBy<SystemDefinitionData>().LifestyleTransient());
            container.Register(Component.For<SystemPartDate2>().ImplementedBy<SystemPartDate2>().LifestyleTransient());
            container.Register(Component.For<SystemPartLot>().ImplementedBy<SystemPartLot>().LifestyleTransient());
            container.Register(Component.For<SystemPartMan>().ImplementedBy<SystemPartMan>().LifestyleTransient());
            container.Register(Component.For<SystemPartManSerial>().ImplementedBy<SystemPartManSerial>().LifestyleTransient());
            container.Register(Component.For<SystemPartManDate>().ImplementedBy<SystemPartManDate>().LifestyleTransient());
            container.Register(Component.For<SystemPartManDate2>().ImplementedBy<SystemPartManDate2>().LifestyleTransient());
            container.Register(Component.For<SystemPartManTag>().ImplementedBy<SystemPartManTag>().LifestyleTransient());
            container.Register(Component.For<SystemPartManTagUnitDate>().ImplementedBy<SystemPartManTagUnitDate>().LifestyleTransient());
            container.Register(Component.For<SystemPartManUnitDate>().ImplementedBy<SystemPartManUnitDate>().LifestyleTransient());
            container.Register(Component.For<SystemPartRevTag>().ImplementedBy<SystemPartRevTag>().LifestyleTransient());
            container.Register(Component.For<SystemPartSensor>().ImplementedBy<SystemPartSensor>().LifestyleTransient());
            container.Register(Component.For<SystemPartSoftTag>().ImplementedBy<SystemPartSoftTag>().LifestyleTransient());
            container.Register(Component.For<SystemPartSoftTagDate2>().ImplementedBy<SystemPartSoftTagDate2>().LifestyleTransient());
            container.Register(Component.For<SystemPartTagDate2>().ImplementedBy<SystemPartTagDate2>().LifestyleTransient());
            container.Register(Component.For<SystemPartTagVerDate2>().ImplementedBy<SystemPartTagVerDate2>().LifestyleTransient());

            // The reading-part, reference, confirmation and channel or relay entry models are also
            // transient, one object per resolve.
            container.Register(Component.For<MeasurementReadingPartModel>().ImplementedBy<MeasurementReadingPartModel>().LifestyleTransient());
            container.Register(Component.For<MeasurementReadingPartReading>().ImplementedBy<MeasurementReadingPartReading>().LifestyleTransient());
            container.Register(Component.For<MeasurementUnitsData>().ImplementedBy<MeasurementUnitsData>().LifestyleTransient());
            container.Register(Component.For<SystemPartCatLotDate>().ImplementedBy<SystemPartCatLotDate>().LifestyleTransient());
            container.Register(Component.For<SystemPartManPartDate>().ImplementedBy<SystemPartManPartDate>().LifestyleTransient());
            container.Register(Component.For<SystemPartPartSerial>().ImplementedBy<SystemPartPartSerial>().LifestyleTransient());
            container.Register(Component.For<ReferenceData>().ImplementedBy<ReferenceData>().LifestyleTransient());
            container.Register(Component.For<ConfirmationData>().ImplementedBy<ConfirmationData>().LifestyleTransient());
            container.Register(Component.For<PointChannelEntry>().ImplementedBy<PointChannelEntry>().LifestyleTransient());
            container.Register(Component.For<RelayReadingEntry>().ImplementedBy<RelayReadingEntry>().LifestyleTransient());
            container.Register(Component.For<ChannelReadingEntry>().ImplementedBy<ChannelReadingEntry>().LifestyleTransient());

            // ConductivityData is transient, while its display-model factory below is a single
            // shared instance.
            container.Register(Component.For<ConductivityData>().ImplementedBy<ConductivityData>().LifestyleTransient());
            container.Register(Component.For<IConductivityDisplayModelFactory>()
                .ImplementedBy<ConductivityDisplayModelFactory>().LifestyleSingleton());
            // A single ScreenFactory instance answers both IScreenFactory and IScreenChildFactory.
            container.Register(
                Component.For<IScreenFactory, IScreenChildFactory>().ImplementedBy<ScreenFactory>().LifestyleSingleton()
            );
            // Every AutoMapper Profile subclass in this assembly is registered under its base type
            // Profile. A new profile class is therefore picked up without editing this installer.
            container.Register(Classes.FromThisAssembly().BasedOn<Profile>().WithServiceBase().LifestyleSingleton());
            // The same registration scan runs over the assembly containing PCCCertificate, so
            // profiles from both assemblies resolve together as Profile.
            container.Register(Classes.FromAssemblyContaining<PCCCertificate>().BasedOn<Profile>().WithServiceBase().LifestyleSingleton());
        }
    }
}
