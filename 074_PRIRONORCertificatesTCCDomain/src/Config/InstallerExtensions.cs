/*
 * Extension methods that each register one group of domain components in a Windsor container and
 * return that container, so the installer can chain them. Specifications are found by scanning
 * this assembly for one- and two-parameter ISpecification implementations and are registered as
 * singletons. The rounding and calculation services are registered one by one as transient, so
 * each resolution creates a new instance.
 */
using Castle.Windsor;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Services;
using System;
using Castle.MicroKernel.Registration;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Factories;

namespace PRIRONOR.Certificates.TCC.Domain.Config
{
    internal static class InstallerExtensions
    {
        public static IWindsorContainer InstallSpecifications(this IWindsorContainer container)
        {
            // Every method here throws ArgumentNullException on a null container before
            // registering anything.
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // The open generic bases match any closed implementation. For example, a class
            // implementing ISpecification<T> for some concrete T is picked up and exposed under
            // every interface it implements.
            return container.Register(
                Classes.FromThisAssembly().BasedOn(typeof(ISpecification<>)).WithServiceAllInterfaces().LifestyleSingleton(),
                Classes.FromThisAssembly().BasedOn(typeof(ISpecification<,>)).WithServiceAllInterfaces().LifestyleSingleton()
            );
        }

        public static IWindsorContainer InstallDSensRounding(this IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            container.Register(
                Component.For<IDSensRoundingService>()
                .ImplementedBy<DSensRoundingService>()
                .LifestyleTransient()
                );

            return container;
        }

        public static IWindsorContainer InstallBuretteDriveRounding(this IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            container.Register(
                Component.For<IBuretteDriveRoundingService>()
                .ImplementedBy<BuretteDriveRoundingService>()
                .LifestyleTransient()
                );

            return container;
        }

        public static IWindsorContainer InstallCoulometerBoardCalibrationRounding(this IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // This registers the coulometer board measurements calculation service, which is the
            // coulometer board entry in the installer's chain.
            container.Register(
                Component.For<ICoulometerBoardCalibrationMeasurementsCalculationService>()
                .ImplementedBy<CoulometerBoardCalibrationMeasurementsCalculationService>()
                .LifestyleTransient()
                );

            return container;
        }
    }
}
