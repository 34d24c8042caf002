/*
 * Registers the ozone calibration view-model factory with Windsor. No lifestyle is set, so the
 * container's default, singleton, applies.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Ozone;
using PRIRONOR.CastleWindsor.Extensions;

namespace NorreRo.PCC.Installers
{
    public class OzoneCalibrationInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(Component.For<IOzoneCalibrationVmFactory>().ImplementedBy<OzoneCalibrationVmFactory>());
        }
    }
}
