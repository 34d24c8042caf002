/*
 * Registers the calibration-and-measurement view model services with a Castle Windsor container.
 * The display model factory and every class in this assembly based on the open generic
 * IViewModelConfigProfile<> get singleton lifestyle. The config profile factory gets no
 * implementation class: Windsor generates one.
 */
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement;
using MT.CastleWindsor.Extensions;

namespace NorreRo.PCC.Installers
{
    /// <summary>
    /// Calibration and measurement windsor installer
    /// </summary>
    public class CalibrationAndMeasurementInstaller : SafeWindsorInstaller
    {
        #region SafeWindsorInstaller impl

        protected override void DoInstall
        (IWindsorContainer container, IConfigurationStore store)
        {
            // AsFactory only works if the typed factory facility is already added to the container
            // when this registration runs.
            container.Register(
                Component.For<ICalibrationDisplayModelFactory>()
                    .ImplementedBy<CalibrationDisplayModelFactory>()
                    .LifestyleSingleton(),
                Component
                    .For<IViewModelConfigProfileFactory>()
                    .AsFactory(),
                Classes
                    .FromThisAssembly()
                    .BasedOn(typeof(IViewModelConfigProfile<>))
                    .LifestyleSingleton()
                );
        }
        #endregion
    }
}
