/*
 * Registers the TOC calibration components: the measurement entry view model as a transient, and
 * the TOC view-model, entry and factor factories.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc;
using PRIRONOR.CastleWindsor.Extensions;

namespace NorreRo.PCC.Installers
{
    public class TocCalibrationInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            // No ImplementedBy is given, so the class serves as its own implementation. Being
            // transient, every resolve yields a separate entry.
            container.Register(Component.For<TocMeasurementCalibrationEntryVM>().LifestyleTransient());
            container.Register(
                Component.For<ITocCalibrationVmFactory>()
                    .ImplementedBy<TocCalibrationVmFactory>()
                    .LifestyleSingleton()
                );
            // This factory and the factor factory below have no explicit lifestyle, so Windsor
            // makes them singletons.
            container.Register(
                Component.For<ITocMeasurementCalibrationEntryVMFactory>()
                    .ImplementedBy<TocMeasurementCalibrationEntryVMFactory>()
            );
            container.Register(
                Component.For<ITocCalibrationFactorFactory>().ImplementedBy<TocCalibrationFactorFactory>()
                );
        }
    }
}
