/*
 * Registers the PSCR certificate's components with a Castle Windsor container. These cover the
 * certificate itself, its customer, device and specification models, the data classes suffixed per
 * model, the three PSCR factories, the screen factory and the AutoMapper profiles. Installers from
 * the assembly holding PSCRCertificate run first. A single Register call then adds everything
 * else.
 */
using Castle.Core;
using Castle.Core.Configuration;
using Castle.Core.Internal;
using Castle.Core.Logging;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.Facilities;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Core.Common;
using NorreRo.PSCR.Factories.Implementations;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.CalibrationData;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.InstallationSiteCriteriaData;
using PRIRONOR.Certificates.PSCR.Models.InstallationSiteEnvironmentCriteriaData;
using PRIRONOR.Certificates.PSCR.Models.Specification;
using PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData;
using PRIRONOR.Certificates.PSCR.Models.SystemPart;
using PRIRONOR.Certificates.PSCR.Models.TasksCompletedData;
using PRIRONOR.CastleWindsor.Extensions;
using AutoMapper;
using NorreRo.Core;
using NorreRo.PSCR.ViewModels.Factories;


namespace NorreRo.PSCR.Installers
{
	/// <summary>
	/// Every model and data registration here is transient, so each Resolve, such as those in
	/// PSCRCustomerFactory and PSCRDeviceFactory, returns a new object that the mapper then fills.
	/// A singleton lifestyle there would make all devices or customers share one instance. The
	/// three PSCR factories, the screen factory and the profiles are singletons instead, so the
	/// factories receive their constructor dependencies once for the container's lifetime.
	/// </summary>
	public class CertificateInstaller : SafeWindsorInstaller
	{
		/// <summary>
		/// Do installation
		/// </summary>
		/// <param name="container"></param>
		/// <param name="store"></param>
		protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
		{
			// Nested installers from the PSCRCertificate assembly are applied before this
			// installer's own registrations, so whatever they register already exists when the
			// components below are added.
			container.Install(FromAssemblyOrdered.Containing<PSCRCertificate>());

			// PSCRCertificate is registered under the name Certificate and marked IsFallback.
			// Windsor therefore hands it out for ICertificate, IPSCRCertificate or PSCRCertificate
			// only when no other non-fallback component serves that service.
			// ICertificateDataFactory has no implementation of its own: AsFactory asks Windsor's
			// typed factory facility to generate one, which needs that facility added to the
			// container. WithServiceBase registers every Profile subclass from this assembly and
			// from the PSCRCertificate assembly under the Profile service, so they can be resolved
			// together as a collection.
			container.Register(
				Component.For<ICertificate, IPSCRCertificate, PSCRCertificate>()
					.ImplementedBy<PSCRCertificate>()
					.LifestyleSingleton()
					.Named("Certificate")
					.IsFallback(),
				Component.For<IPSCRCustomer, PSCRCustomer>()
					.ImplementedBy<PSCRCustomer>()
					.LifestyleTransient(),
				Component.For<IPSCRDevice, PSCRDevice>()
					.ImplementedBy<PSCRDevice>()
					.LifestyleTransient(),
				Component.For<IPSCRSpecificationData, PSCRSpecificationData>().ImplementedBy<PSCRSpecificationData>().LifestyleTransient(),
				Component.For<PSCRSpecDataCustomer>().ImplementedBy<PSCRSpecDataCustomer>().LifestyleTransient(),
				Component.For<ICertificateDataFactory>()
					.AsFactory()
					.LifestyleSingleton(),
				Component.For<SystemDefinitionData_2300NA>().ImplementedBy<SystemDefinitionData_2300NA>().LifestyleTransient(),
				Component.For<SystemDefinitionData_2800SI>().ImplementedBy<SystemDefinitionData_2800SI>().LifestyleTransient(),
				Component.For<SystemDefinitionData_3000CS>().ImplementedBy<SystemDefinitionData_3000CS>().LifestyleTransient(),
				Component.For<SystemDefinitionData_GPRO500>().ImplementedBy<SystemDefinitionData_GPRO500>().LifestyleTransient(),
				Component.For<SystemDefinitionData_GPRO500CUSTOM>().ImplementedBy<SystemDefinitionData_GPRO500CUSTOM>().LifestyleTransient(),
				Component.For<SystemPartBase>().ImplementedBy<SystemPartBase>().LifestyleTransient(),
				Component.For<SystemPartSCK>().ImplementedBy<SystemPartSCK>().LifestyleTransient(),
				Component.For<SystemPartSCKLocation>().ImplementedBy<SystemPartSCKLocation>().LifestyleTransient(),
				Component.For<SystemPartSW>().ImplementedBy<SystemPartSW>().LifestyleTransient(),
				Component.For<SystemPartTag>().ImplementedBy<SystemPartTag>().LifestyleTransient(),
				Component.For<SystemPartTagLocation>().ImplementedBy<SystemPartTagLocation>().LifestyleTransient(),
				Component.For<SiteQualificationData>().ImplementedBy<SiteQualificationData>().LifestyleTransient(),
				Component.For<InstallationSiteCriteriaData_2300NA>().ImplementedBy<InstallationSiteCriteriaData_2300NA>().LifestyleTransient(),
				Component.For<InstallationSiteCriteriaData_2800SI>().ImplementedBy<InstallationSiteCriteriaData_2800SI>().LifestyleTransient(),
				Component.For<InstallationSiteCriteriaData_3000CS>().ImplementedBy<InstallationSiteCriteriaData_3000CS>().LifestyleTransient(),
				Component.For<InstallationSiteCriteriaData_GPRO500>().ImplementedBy<InstallationSiteCriteriaData_GPRO500>().LifestyleTransient(),
				Component.For<InstallationSiteCriteriaData_GPRO500CUSTOM>().ImplementedBy<InstallationSiteCriteriaData_GPRO500CUSTOM>().LifestyleTransient(),
				Component.For<InstallationSiteEnvironmentCriteriaData_2300NA>().ImplementedBy<InstallationSiteEnvironmentCriteriaData_2300NA>().LifestyleTransient(),
				Component.For<InstallationSiteEnvironmentCriteriaData_2800SI>().ImplementedBy<InstallationSiteEnvironmentCriteriaData_2800SI>().LifestyleTransient(),
				Component.For<InstallationSiteEnvironmentCriteriaData_3000CS>().ImplementedBy<InstallationSiteEnvironmentCriteriaData_3000CS>().LifestyleTransient(),
				Component.For<OptionInfo>().ImplementedBy<OptionInfo>().LifestyleTransient(),
				Component.For<CalibrationData_2300NA>().ImplementedBy<CalibrationData_2300NA>().LifestyleTransient(),
				Component.For<CalibrationData_2800SI>().ImplementedBy<CalibrationData_2800SI>().LifestyleTransient(),
				Component.For<CalibrationData_3000CS>().ImplementedBy<CalibrationData_3000CS>().LifestyleTransient(),
				Component.For<TasksCompletedData_2300NA>().ImplementedBy<TasksCompletedData_2300NA>().LifestyleTransient(),
				Component.For<TasksCompletedData_2800SI>().ImplementedBy<TasksCompletedData_2800SI>().LifestyleTransient(),
				Component.For<TasksCompletedData_3000CS>().ImplementedBy<TasksCompletedData_3000CS>().LifestyleTransient(),
				Component.For<TasksCompletedData_GPRO500>().ImplementedBy<TasksCompletedData_GPRO500>().LifestyleTransient(),
				Component.For<TasksCompletedData_GPRO500CUSTOM>().ImplementedBy<TasksCompletedData_GPRO500CUSTOM>().LifestyleTransient(),
				Component.For<IPSCRCustomerFactory>().ImplementedBy<PSCRCustomerFactory>().LifestyleSingleton(),
				Component.For<IPSCRDeviceFactory>().ImplementedBy<PSCRDeviceFactory>().LifestyleSingleton(),
				Component.For<IPSCRSpecificationDataFactory>().ImplementedBy<PSCRSpecificationDataFactory>().LifestyleSingleton(),
				Component.For<IScreenFactory, IScreenChildFactory>().ImplementedBy<ScreenFactory>().LifestyleSingleton(),
				Classes.FromThisAssembly().BasedOn<Profile>().WithServiceBase().LifestyleSingleton(),


				Classes.FromAssemblyContaining<PSCRCertificate>().BasedOn<Profile>().WithServiceBase().LifestyleSingleton()
			);
		}
	}
}
