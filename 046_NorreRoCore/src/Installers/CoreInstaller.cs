/*
 * A Windsor installer that registers the core services in three steps. It first registers the CMC
 * data provider and certificate factories. It then enables type mapping and runs three
 * assembly-based installs plus the translations installer. Finally it registers the dialog,
 * keyboard, language, translation and technician services.
 */
using System.Windows;
using Castle.Core;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using ISFS.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.Processes.Implementations;
using MT.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.Calculations.CalibrationAndMeasurementCapabilities;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.Windsor;
using PRIRONOR.Certificates.Common.Windsor.Installers;
using PRIRONOR.Certificates.Contracts.Common;
using PRIRONOR.Certificates.DCSR.Interfaces;
using PRIRONOR.Certificates.DCSR.Models;
using PRIRONOR.Translations;
using PRIRONOR.Translations.Windsor;
using Translation = PRIRONOR.Translations.Translation;
using PRIRONOR.TypeMapping.Windsor;
using PRIRONOR.ValueMap.Windsor;
using NorreRo.Core.Service.Processes;

namespace NorreRo.Core.Installers
{
	public class CoreInstaller : SafeWindsorInstaller
	{
		protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
		{
			// Components without an explicit lifestyle, like IReportAssignmentSettings here, take
			// Windsor's default singleton lifestyle, so ReportAssignmentSettings.Create runs once,
			// on first resolve.
			container.Register(
				Component.For<ICmcDataProvider>().ImplementedBy<ArmServiceCmcDataProvider>().LifestyleSingleton(),
				Component.For<ICertificateFactoryDispatcher>().ImplementedBy<CertificateFactoryDispatcher>().LifestyleSingleton(),
				Component.For<ICertificateFactory>().ImplementedBy<DefaultCertificateFactory>().LifestyleSingleton(),
				Component.For<IReportAssignmentSettings>().UsingFactoryMethod(x => ReportAssignmentSettings.Create()));

			// Type mapping is enabled on the container before the installers from the type-mapping
			// assembly run.
			container.EnableTypeMapping().Install(FromAssemblyOrdered.Containing<TypeMappingWindsorInstaller>());
			container.Install(FromAssemblyOrdered.Containing<WindsorInstaller>());
			// These installs run in this order, each taking installers from the assembly that
			// contains the named type.
			container.Install(FromAssemblyOrdered.Containing<NorreRo.Core.Service.Processes.IApplicationConfigurationProcess>());
			container.Install(new TranslationsInstaller());

			// AsFactory has Windsor generate the IChangeComparerFactory implementation, and
			// ITranslationManager is taken from TranslationManager.Instance. Every Translation
			// subclass in this assembly is registered. IsFallback makes LanguageInstance serve
			// ILanguageInstance only when no other component for that service is registered.
			container.Register(Component.For<IDcsrSpecificationData>().ImplementedBy<DcsrSpecificationData>(),
							   Component.For<IChangeComparerFactory>().AsFactory(),
							   Component.For<ITranslationManager>().UsingFactoryMethod(() => TranslationManager.Instance),
							   Classes.FromThisAssembly().BasedOn<Translation>(),
							   Component.For<IDialogService>().ImplementedBy<DialogService>().LifestyleSingleton(),
							   Component.For<IKeyboard>().ImplementedBy<KeyboardImpl>().LifestyleSingleton(),
							   Component.For<ITranslationsSourceProvider>().ImplementedBy<MainContextProvider>().LifestyleSingleton(),
							   Component.For<ILanguageInstance>().ImplementedBy<LanguageInstance>().IsFallback().LifestyleSingleton(),
							   Component.For<ITechnicianInfo>().ImplementedBy<TechnicianInfo>().LifestyleSingleton());
		}
	}
}
