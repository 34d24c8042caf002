/*
 * Registers the CRU calibration view-model factory and the CRU constant-entry factory with
 * Windsor. Neither registration names a lifestyle, so Windsor's default, singleton, applies to
 * both.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU;
using PRIRONOR.CastleWindsor.Extensions;

namespace NorreRo.PCC.Installers
{
    public class CRUCalibrationInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(Component.For<ICRUCalibrationVmFactory>().ImplementedBy<CRUCalibrationVmFactory>());
            container.Register(Component.For<ICRUConstantEntryFactory>().ImplementedBy<CRUConstantEntryFactory>());
        }
    }
}
