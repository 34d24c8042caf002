/*
 * Registers the M300ISMM800 calibration view-model factory with Windsor as an explicit singleton,
 * so every resolve returns the same factory.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300ISMM800;
using PRIRONOR.CastleWindsor.Extensions;

namespace NorreRo.PCC.Installers
{
    public class M300ISMM800CalibrationInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(Component.For<IM300ISMM800CalibrationVmFactory>().ImplementedBy<M300ISMM800CalibrationVmFactory>().LifestyleSingleton());
        }
    }
}
