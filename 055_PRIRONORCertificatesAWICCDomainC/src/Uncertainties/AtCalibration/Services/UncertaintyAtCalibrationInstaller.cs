using System;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.Services
{
    /// <summary>
    /// Registers the uncertainty-at-calibration factory and the convection and air-buoyancy tables it
    /// takes (the domain installer registers only services and validators by name).
    /// </summary>
    public class UncertaintyAtCalibrationInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            container.Register(
                Component.For<IUncertaintyAtCalibrationFactory>().ImplementedBy<UncertaintyAtCalibrationFactory>().LifestyleTransient(),
                Component.For<IConvectionCorrection>().ImplementedBy<ConvectionCorrection>().LifestyleSingleton(),
                Component.For<IAirBouyancyConfig>().ImplementedBy<AirBouyancyConfig>().LifestyleSingleton());
        }
    }
}
