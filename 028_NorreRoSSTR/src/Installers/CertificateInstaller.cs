/*
 * Registers the SSTR certificate module with a Windsor container. It first runs the installers
 * found in the assembly that contains SSTRCertificate. It then registers the certificate as a
 * named fallback singleton, the models as transient components, the factories and the screen
 * factory as singletons, the AutoMapper profiles from both assemblies, and the acceptance
 * calculations. The factories in this module resolve models through the service locator, so they
 * rely on these transient registrations to get a new object on every call.
 */
using Castle.Core;
using Castle.Facilities.TypedFactory;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using PRIRONOR.Certificates.SSTR.Models.Specification;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using AutoMapper;
using NorreRo.SSTR.Factories.Implementations;
using NorreRo.Core;
using NorreRo.SSTR.Services.Acceptance;
using NorreRo.SSTR.ViewModels.Factories;

namespace NorreRo.SSTR.Installers
{
    public class CertificateInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, Castle.MicroKernel.SubSystems.Configuration.IConfigurationStore store)
        {
            // This runs first so that the components registered by that assembly's installers are
            // in place before this module adds its own.
            container.Install(FromAssemblyOrdered.Containing<SSTRCertificate>());

            // Certificate Model
            container.Register(Component.For<ICertificate, ISSTRCertificate, SSTRCertificate>()
                .ImplementedBy<SSTRCertificate>().LifestyleSingleton().Named("Certificate").IsFallback());

            // SSTR Customer Model
            container.Register(Component.For<ISSTRCustomer, SSTRCustomer>()
                .ImplementedBy<SSTRCustomer>().LifestyleTransient());

            // SSTR Device Model
            container.Register(Component.For<ISSTRDevice, SSTRDevice>()
                .ImplementedBy<SSTRDevice>().LifestyleTransient());

            // SSTR Specification Model
            container.Register(Component.For<ISSTRSpecificationData, SSTRSpecificationData>()
                .ImplementedBy<SSTRSpecificationData>().LifestyleTransient());

            // SSTR Specification Customer
            container.Register(Component.For<SSTRSpecDataCustomer>()
                .ImplementedBy<SSTRSpecDataCustomer>().LifestyleTransient());

            // System Definition
            container.Register(Component.For<SystemDefinition4000TOC>()
                .ImplementedBy<SystemDefinition4000TOC>().LifestyleTransient());
            // Each system definition variant is registered as transient under its concrete type
            // only, so callers must resolve a specific variant by its type.
            container.Register(Component.For<SystemDefinition4000TOCe>()
                .ImplementedBy<SystemDefinition4000TOCe>().LifestyleTransient());
            container.Register(Component.For<SystemDefinition450TOC>()
                .ImplementedBy<SystemDefinition450TOC>().LifestyleTransient());
            container.Register(Component.For<SystemDefinition5000TOCi>()
                .ImplementedBy<SystemDefinition5000TOCi>().LifestyleTransient());
            container.Register(Component.For<SystemDefinition5000TOCe>()
                .ImplementedBy<SystemDefinition5000TOCe>().LifestyleTransient());
            container.Register(Component.For<SystemDefinition6000TOCi>()
                .ImplementedBy<SystemDefinition6000TOCi>().LifestyleTransient());

            // Other Models
            container.Register(Component.For<AcceptanceData>().ImplementedBy<AcceptanceData>().LifestyleTransient());
            // These plain data items are registered as transient, so every resolve yields an
            // independent object rather than shared state.
            container.Register(Component.For<ReadingItem>().ImplementedBy<ReadingItem>().LifestyleTransient());
            container.Register(Component.For<ResponseEfficiencyData>().ImplementedBy<ResponseEfficiencyData>().LifestyleTransient());
            container.Register(Component.For<SolutionData>().ImplementedBy<SolutionData>().LifestyleTransient());
            container.Register(Component.For<SolutionItem>().ImplementedBy<SolutionItem>().LifestyleTransient());
            container.Register(Component.For<TOCMeasurementData>().ImplementedBy<TOCMeasurementData>().LifestyleTransient());
            container.Register(Component.For<TOCMeasurementItem>().ImplementedBy<TOCMeasurementItem>().LifestyleTransient());
            container.Register(Component.For<TOCMeasurementItem5000TOCi>().ImplementedBy<TOCMeasurementItem5000TOCi>().LifestyleTransient());
            container.Register(Component.For<TOCMeasurementItem6000TOCi>().ImplementedBy<TOCMeasurementItem6000TOCi>().LifestyleTransient());

            // Factories
            container.Register(Component.For<ICertificateDataFactory>().AsFactory().LifestyleSingleton());
            // ICertificateDataFactory above has no implementation class; AsFactory lets Windsor's
            // typed factory facility generate one. These factories keep only a mapper, ARM service
            // or logger, so one shared instance is enough, while the objects they hand out are
            // transient.
            container.Register(Component.For<ISSTRCustomerFactory>().ImplementedBy<SSTRCustomerFactory>().LifestyleSingleton());
            container.Register(Component.For<ISSTRDeviceFactory>().ImplementedBy<SSTRDeviceFactory>().LifestyleSingleton());
            container.Register(Component.For<ISSTRSpecificationDataFactory>().ImplementedBy<SSTRSpecificationDataFactory>().LifestyleSingleton());

            // Other
            container.Register(Component.For<IScreenFactory, ISSTRScreenChildFactory>().ImplementedBy<SSTRScreenFactory>().LifestyleSingleton());

            // Mapper Profiles
            container.Register(Classes.FromThisAssembly().BasedOn<Profile>().WithServiceBase().LifestyleSingleton());
            // WithServiceBase registers each Profile subclass under the Profile service, so all
            // profiles from both assemblies can be resolved by that one type.
            container.Register(Classes.FromAssemblyContaining<SSTRCertificate>().BasedOn<Profile>().WithServiceBase().LifestyleSingleton());

            // The acceptance services are registered last, after the models they work on.
            InstallAcceptance(container);
        }

        private void InstallAcceptance(IWindsorContainer container)
        {
            // No lifestyle is given here, so Windsor's default, singleton, applies.
            container.Register(Component.For<IAcceptanceCalculations>().ImplementedBy<AcceptanceCalculations>());
        }
    }

}
