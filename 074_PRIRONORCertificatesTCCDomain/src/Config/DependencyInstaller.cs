/*
 * Registers this domain assembly's components in a Castle Windsor container. Install first chains
 * the extension registrations: the rounding service scanned from the assembly holding
 * TccRoundingRuleSet, the specifications, the per-calibration rounding and calculation services,
 * and the type mappers and services found in this assembly. It then adds the certificate id
 * validator and two factories on their own.
 */
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Common.Domain.Titrators.Config;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Windsor.Extensions;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Validators;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Factories;
using PRIRONOR.Certificates.TCC.Domain.Roundings;
using PRIRONOR.Certificates.TCC.Domain.TestProgress;
using System;

namespace PRIRONOR.Certificates.TCC.Domain.Config
{
    public class DependencyInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // Checked up front because every registration below dereferences the container.
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            container.RegisterRoundingService(typeof(TccRoundingRuleSet).Assembly)
                .InstallSpecifications()
                .InstallDSensRounding()
                .InstallBuretteDriveRounding()
                .InstallCoulometerBoardCalibrationRounding()
                .InstallTypeMappers(GetType().Assembly)
                .InstallServices(GetType().Assembly);

            // No lifestyle is given here, so Windsor's default singleton lifestyle applies.
            container.Register(
                Component.For<ICertificateIdValidator>().ImplementedBy<CertificateIdValidator>()
            );

            // Both factories are registered in one Register call as singletons, so every
            // resolution of either interface gets the same shared instance.
            container.Register(
                Component
                .For<IEquipmentHolderFactory>()
                .ImplementedBy<EquipmentHolderFactory>()
                .LifestyleSingleton(),

                Component
                .For<IDeviceTestCandidateFactory>()
                .ImplementedBy<DeviceTestCandidateFactory>()
                .LifestyleSingleton()
            );
        }
    }
}
