/*
 * Registers the PPM certificate module with the Windsor container: the certificate, its customer,
 * device and specification data models, the factories that build them, the screen factory, each
 * section model class and the AutoMapper profiles. Installers from the models assembly run first,
 * and a single Register call then adds everything else. Model types are transient, so each resolve
 * yields a new object, while the certificate, the factories and the profiles are singletons shared
 * for the container's lifetime.
 */
using Castle.Facilities.TypedFactory;
using Castle.Core;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using AutoMapper;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.ConductivityTOCTest;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Models.FlowMeterTemperatureTest;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoTransmitterUnderTest;
using PRIRONOR.Certificates.PPM.Specification;
using NorreRo.Core;
using NorreRo.PPM.Factories;
using NorreRo.PPM.ViewModels.Factories;

namespace NorreRo.PPM.Installers
{
    /// <summary>
    /// Unless given a name, each registration below is keyed by its implementation type's full
    /// name, and Windsor rejects a second component with the same name, so a class listed here must
    /// not also be registered by the installers that run first or picked up again by the Profile
    /// scans.
    /// </summary>
    public class CertificateInstaller : SafeWindsorInstaller
    {
        /// <summary>
        /// ScreenFactory is one singleton serving both IScreenFactory and IScreenChildFactory, so
        /// both interfaces hand out the same instance. The section model classes, from calibration
        /// data and calibration info to conductivity, flow meter, system part and tasks performed
        /// types, are each registered only as themselves, so each can be resolved by its concrete
        /// type but not through a shared base class or interface.
        /// </summary>
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            // Runs the installers found in the assembly that holds PPMCertificate before anything
            // below is registered, so the components they add are already in the container when
            // this module's own registrations are made.
            container.Install(FromAssemblyOrdered.Containing<PPMCertificate>(null));
            // The certificate is one singleton named "Certificate" that serves ICertificate,
            // IPPMCertificate and PPMCertificate; as a fallback it is used only when no other
            // component is registered for those services. PPMCustomer, PPMDevice,
            // PPMSpecificationData and PPMSpecDataCustomer are transient because the factories
            // resolve a new one on each call and fill it. ICertificateDataFactory has no
            // implementation class, since AsFactory has Windsor generate one, which needs the
            // typed factory facility in the container. The two scans register each AutoMapper
            // Profile subclass from both assemblies as a singleton under Profile, so all of them
            // can be resolved together.
            container.Register(
                Component.For<ICertificate, IPPMCertificate, PPMCertificate>().ImplementedBy<PPMCertificate>().LifestyleSingleton().Named("Certificate").IsFallback(),
                Component.For<IPPMCustomer, PPMCustomer>().ImplementedBy<PPMCustomer>().LifestyleTransient(),
                Component.For<IPPMDevice, PPMDevice>().ImplementedBy<PPMDevice>().LifestyleTransient(),
                Component.For<IPPMSpecificationData, PPMSpecificationData>().ImplementedBy<PPMSpecificationData>().LifestyleTransient(),
                Component.For<PPMSpecDataCustomer>().ImplementedBy<PPMSpecDataCustomer>().LifestyleTransient(),

                Component.For<ICertificateDataFactory>().AsFactory().LifestyleSingleton(),
                Component.For<IPPMCustomerFactory>().ImplementedBy<PPMCustomerFactory>().LifestyleSingleton(),
                Component.For<IPPMDeviceFactory>().ImplementedBy<PPMDeviceFactory>().LifestyleSingleton(),
                Component.For<IPPMSpecificationDataFactory>().ImplementedBy<PPMSpecificationDataFactory>().LifestyleSingleton(),

                Component.For<IScreenFactory, IScreenChildFactory>().ImplementedBy<ScreenFactory>().LifestyleSingleton(),

                Component.For<CalibrationData_TOC_Basic>().ImplementedBy<CalibrationData_TOC_Basic>().LifestyleTransient(),
                Component.For<CalibrationData_TOC_Full>().ImplementedBy<CalibrationData_TOC_Full>().LifestyleTransient(),
                Component.For<CalibrationData_2300NA>().ImplementedBy<CalibrationData_2300NA>().LifestyleTransient(),
                Component.For<CalibrationData_2800SI>().ImplementedBy<CalibrationData_2800SI>().LifestyleTransient(),
                Component.For<CalibrationData_3000CS>().ImplementedBy<CalibrationData_3000CS>().LifestyleTransient(),
                Component.For<CalibrationData_4000TOCe>().ImplementedBy<CalibrationData_4000TOCe>().LifestyleTransient(),

                Component.For<CalibrationInfo>().ImplementedBy<CalibrationInfo>().LifestyleTransient(),
                Component.For<CalibrationInfoReference>().ImplementedBy<CalibrationInfoReference>().LifestyleTransient(),
                Component.For<CalibrationInfoReferenceLED>().ImplementedBy<CalibrationInfoReferenceLED>().LifestyleTransient(),
                Component.For<CalibrationInfoReferenceTestPoint>().ImplementedBy<CalibrationInfoReferenceTestPoint>().LifestyleTransient(),

                Component.For<ConductivityTOCTest_4000TOC>().ImplementedBy<ConductivityTOCTest_4000TOC>().LifestyleTransient(),
                Component.For<ConductivityTOCTest_4000TOCe>().ImplementedBy<ConductivityTOCTest_4000TOCe>().LifestyleTransient(),
                Component.For<ConductivityTOCTest_450TOC>().ImplementedBy<ConductivityTOCTest_450TOC>().LifestyleTransient(),
                Component.For<ConductivityTOCTest_5000TOC>().ImplementedBy<ConductivityTOCTest_5000TOC>().LifestyleTransient(),
                Component.For<ConductivityTOCTest_5000TOCe>().ImplementedBy<ConductivityTOCTest_5000TOCe>().LifestyleTransient(),
                Component.For<ConductivityTOCTest_5000TOCi>().ImplementedBy<ConductivityTOCTest_5000TOCi>().LifestyleTransient(),
                Component.For<ConductivityTOCTest_6000TOCi>().ImplementedBy<ConductivityTOCTest_6000TOCi>().LifestyleTransient(),

                Component.For<FlowMeterTemperatureTest_4000TOC>().ImplementedBy<FlowMeterTemperatureTest_4000TOC>().LifestyleTransient(),
                Component.For<FlowMeterTemperatureTest_4000TOCe>().ImplementedBy<FlowMeterTemperatureTest_4000TOCe>().LifestyleTransient(),
                Component.For<FlowMeterTemperatureTest_450TOC>().ImplementedBy<FlowMeterTemperatureTest_450TOC>().LifestyleTransient(),
                Component.For<FlowMeterTemperatureTest_5000TOC>().ImplementedBy<FlowMeterTemperatureTest_5000TOC>().LifestyleTransient(),
                Component.For<FlowMeterTemperatureTest_5000TOCe>().ImplementedBy<FlowMeterTemperatureTest_5000TOCe>().LifestyleTransient(),
                Component.For<FlowMeterTemperatureTest_5000TOCi>().ImplementedBy<FlowMeterTemperatureTest_5000TOCi>().LifestyleTransient(),

                Component.For<OptionInfo>().ImplementedBy<OptionInfo>().LifestyleTransient(),
                Component.For<SystemDefinitionData>().ImplementedBy<SystemDefinitionData>().LifestyleTransient(),

                Component.For<SystemPartInfo>().ImplementedBy<SystemPartInfo>().LifestyleTransient(),
                Component.For<SystemPartInfoModel>().ImplementedBy<SystemPartInfoModel>().LifestyleTransient(),
                Component.For<SystemPartInfoHousing>().ImplementedBy<SystemPartInfoHousing>().LifestyleTransient(),
                Component.For<SystemPartInfoReference>().ImplementedBy<SystemPartInfoReference>().LifestyleTransient(),

                Component.For<SystemPartInfoSensorUnderTest>().ImplementedBy<SystemPartInfoSensorUnderTest>().LifestyleTransient(),
                Component.For<SystemPartInfoSensorUnderTest4000TOC>().ImplementedBy<SystemPartInfoSensorUnderTest4000TOC>().LifestyleTransient(),
                Component.For<SystemPartInfoSensorUnderTest450TOC>().ImplementedBy<SystemPartInfoSensorUnderTest450TOC>().LifestyleTransient(),
                Component.For<SystemPartInfoSensorUnderTest5000TOC>().ImplementedBy<SystemPartInfoSensorUnderTest5000TOC>().LifestyleTransient(),
                Component.For<SystemPartInfoSensorUnderTest5000TOCe>().ImplementedBy<SystemPartInfoSensorUnderTest5000TOCe>().LifestyleTransient(),

                Component.For<SystemPartInfoSoftware>().ImplementedBy<SystemPartInfoSoftware>().LifestyleTransient(),
                Component.For<SystemPartInfoTOC>().ImplementedBy<SystemPartInfoTOC>().LifestyleTransient(),

                Component.For<SystemPartInfoTransmitterUnderTest>().ImplementedBy<SystemPartInfoTransmitterUnderTest>().LifestyleTransient(),
                Component.For<SystemPartInfoTransmitterUnderTest5000TOC>().ImplementedBy<SystemPartInfoTransmitterUnderTest5000TOC>().LifestyleTransient(),
                Component.For<SystemPartInfoTransmitterUnderTest5000TOCe>().ImplementedBy<SystemPartInfoTransmitterUnderTest5000TOCe>().LifestyleTransient(),

                Component.For<TasksPerformedData>().ImplementedBy<TasksPerformedData>().LifestyleTransient(),

                Classes.FromThisAssembly().BasedOn<Profile>().WithServiceBase().LifestyleSingleton(),
                Classes.FromAssemblyContaining<PPMCertificate>().BasedOn<Profile>().WithServiceBase().LifestyleSingleton()
            );
        }
    }
}
