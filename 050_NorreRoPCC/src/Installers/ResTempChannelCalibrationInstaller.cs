/*
 * Registers the resistance and temperature channel calibration view-model factory and its entry
 * factory with Windsor. Both are explicit singletons, so each service resolves to one shared
 * instance.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.ResTempChannel;
using PRIRONOR.CastleWindsor.Extensions;

namespace NorreRo.PCC.Installers
{
    public class ResTempChannelCalibrationInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(Component.For<IResTempChannelCalibrationVmFactory>().ImplementedBy<ResTempChannelCalibrationVmFactory>().LifestyleSingleton());
            container.Register(Component.For<IResTempChannelEntryFactory>().ImplementedBy<ResTempChannelEntryFactory>().LifestyleSingleton());
        }
    }
}
