/*
 * Wires this application's services into a Castle Windsor container. Install first runs the
 * installers from the common application and domain assemblies. It then registers the domain and
 * application services one at a time. Last, it scans this assembly by convention for reviewers,
 * MediatR handlers, validators, state managers and AutoMapper profiles. A singleton is built once
 * per container and shared by every resolve, while a transient component is built anew on each
 * resolve.
 */
using System;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using MediatR;
using NorreRo.Common.Application;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Mappings.Indications;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.PackageCalibration;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Models.FsmSettings;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.CastleWindsor.Extensions;
using AutoMapperProfile = AutoMapper.Profile;

namespace PRIRONOR.Certificates.AWICC.Application.Installer;

/// <summary>
/// Windsor Installer that manages all the different assemblies that we need to add to the Windsor container
/// and what to resolve.
/// </summary>
public class ApplicationInstaller : IWindsorInstaller
{
    /// <summary>
    /// Windsor calls this when the installer is passed to a container's Install; everything is
    /// registered in one pass, and the components themselves are only constructed later, when they
    /// are resolved.
    /// </summary>
    public void Install(IWindsorContainer container, IConfigurationStore store)
    {
        if (container is null)
        {
            throw new ArgumentNullException("container");
        }

        // The shared installers run before this file's own registrations, so the components they
        // add already exist when the ones below are registered.
        container.Install(FromAssemblyOrdered.Containing<NorreRo.Common.Application.Installers.ApplicationInstaller>());
        // The common domain's math services (IMathService<decimal>), which the dynamic test load handlers round through.
        container.Install(FromAssemblyOrdered.Containing<NorreRo.Common.Domain.Installers.DomainInstaller>());

        //
        // Domain Services
        //
        container.Register(Component.For<IAwiccToleranceService>()
            .ImplementedBy<AwiccToleranceService>()
            .LifestyleSingleton());

        // Singleton: one instance per container serves every consumer, so any field it keeps is
        // shared by all callers.
        container.Register(Component.For<ICorrectionFactorCalculationsService>()
            .ImplementedBy<CorrectionFactorCalculationsService>()
            .LifestyleSingleton());

        //
        // Application Services
        //
        container.Register(Component.For<IApplicationEventDispatcher>()
            .ImplementedBy<ApplicationEventDispatcher>()
            .LifestyleTransient());

        // Transient: each resolve, and each component that depends on it, gets its own new
        // instance.
        container.Register(Component.For<IDeviceSettingsService>()
            .ImplementedBy<DeviceSettingsService>()
            .LifestyleTransient());

        container.Register(Component.For<ITestPlanMatrixMappingService>()
            .ImplementedBy<TestPlanMatrixMappingService>()
            .LifestyleSingleton());

        container.Register(Component.For<IPreventativeMaintenanceDefaultsService>()
            .ImplementedBy<PreventativeMaintenanceDefaultsService>()
            .LifestyleTransient());

        container.Register(Component.For<IWeightConversionService>()
            .ImplementedBy<WeightConversionService>()
            .LifestyleSingleton());

        container.Register(Component.For<IDynamicNumberOfWeighingsService>()
            .ImplementedBy<DynamicNumberOfWeighingsService>().LifestyleSingleton());

        container.Register(Component.For<IDynamicRepeatabilityCalculationsService>()
            .ImplementedBy<DynamicRepeatabilityCalculationsService>().LifestyleSingleton());

        container.Register(Component.For<IPackageCalibrationCalculationService>()
            .ImplementedBy<PackageCalibrationCalculationService>().LifestyleSingleton());

        container.Register(Component.For<IInitializationValidationService>()
            .ImplementedBy<InitializationValidationService>().LifestyleSingleton());


        //
        // AutoInjection
        //
        container.Register(Component.For<IAwiccProjectSettings>()
            .UsingFactoryMethod(_ => AwiccProjectSettings.Initialize()).LifestyleSingleton());

        // UsingFactoryMethod defers the call, so ServiceProviderReportSettings.Initialize runs on
        // the first resolve rather than here, and because of the singleton lifestyle it runs only
        // once per container.
        container.Register(Component.For<IServiceProviderReportSettings>()
            .UsingFactoryMethod(_ => ServiceProviderReportSettings.Initialize()).LifestyleSingleton());

        // No lifestyle is set, so Windsor's default lifestyle applies, which is singleton unless
        // the container's default was changed.
        container.Register(Component.For<IPrecisionProvider>()
            .ImplementedBy<AwiccPrecisionProvider>());

        // Classes.FromThisAssembly scans the assembly that holds this installer; WithServiceBase
        // exposes each class under the closed form of the base, so a class implementing
        // IReviewer<Foo> resolves as IReviewer<Foo>.
        container.Register(Classes.FromThisAssembly().BasedOn(typeof(IReviewer<>))
            .WithServiceBase().LifestyleSingleton());

        container.Register(Classes.FromThisAssembly().BasedOn(typeof(Reviewer<,>))
            .WithServiceBase().LifestyleSingleton());

        // automatic registration of Commands/Queries handlers
        container.Register(Classes.FromThisAssembly().BasedOn(typeof(IRequestHandler<>)).WithServiceAllInterfaces().LifestyleTransient());
        // WithServiceAllInterfaces exposes each handler under every interface it implements, so
        // MediatR can resolve it as IRequestHandler<TRequest, TResponse>; being transient, each
        // request gets a fresh handler.
        container.Register(Classes.FromThisAssembly().BasedOn(typeof(IRequestHandler<,>)).WithServiceAllInterfaces().LifestyleTransient());

        // automatic registration of Notification handlers
        container.Register(Classes.FromThisAssembly().BasedOn(typeof(INotificationHandler<>))
            .WithServiceBase().LifestyleTransient());

        // automatic registration of Command Validators
        container.Register(Classes.FromThisAssembly().BasedOn(typeof(ICommandValidator<>))
            .WithServiceBase().LifestyleSingleton());

        // Data validators are found and exposed the same way as the command validators, and are
        // shared as singletons.
        container.Register(Classes.FromThisAssembly().BasedOn(typeof(IDataValidator<>))
            .WithServiceBase().LifestyleSingleton());

        // StateManagers
        container.Register(Component.For<IStateManagerFactory>()
            .AsFactory()
            .LifestyleSingleton());

        // Transient, so each validation state manager that is asked for, including through the
        // factory above, starts with its own state.
        container.Register(Classes.FromThisAssembly().BasedOn(typeof(IValidationStateManager<>))
            .WithServiceBase().LifestyleTransient());

        container.Register(Classes.FromThisAssembly().BasedOn(typeof(IValidatableStateManager<>))
            .WithServiceBase().LifestyleTransient());

        container.Register(Classes.FromThisAssembly().BasedOn(typeof(IStateManager<>))
            .WithServiceBase().LifestyleTransient());

        // Every AutoMapper Profile subclass in this assembly is registered as a singleton under
        // Profile, so a consumer can resolve all of them together.
        container.Register(Classes.FromThisAssembly().BasedOn<AutoMapperProfile>().WithServiceBase().LifestyleSingleton());

        // Registered as a concrete class with no interface, so consumers ask for the class itself;
        // the TestLoadCalibrations type below has the same name but is a distinct type, hence its
        // full name.
        container.Register(Component.For<AwiccIndicationMappings>().LifestyleTransient());

        // The package calibration's own indication mappings read the control instrument's ranges when it is used.
        container.Register(Component.For<Context.TestLoadCalibrations.Mappings.AwiccIndicationMappings>().LifestyleTransient());
    }
}
