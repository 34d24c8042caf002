/*
 * Registers the M300 calibration view-model factory and the M300 channel-entry factory with
 * Windsor. No lifestyle is given, so both use Windsor's default, singleton.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300;
using PRIRONOR.CastleWindsor.Extensions;

namespace NorreRo.PCC.Installers
{
    public class M300CalibrationInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(Component.For<IM300CalibrationVmFactory>().ImplementedBy<M300CalibrationVmFactory>());
            container.Register(Component.For<IM300ChannelEntryVmFactory>().ImplementedBy<M300ChannelEntryVmFactory>());
        }
    }
}
