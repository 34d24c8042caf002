/*
 * Registers the five electrical-component value providers with Windsor, each as a singleton behind
 * its own interface, so every resolve of an interface returns the same provider instance for the
 * container's lifetime.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents;
using PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents.Imp;
using System;

namespace PRIRONOR.Certificates.AWICC.Windsor
{
    public class IntegrationInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null) throw new ArgumentNullException("container");

            // The providers keep no fields, so one shared instance serves every caller; each call
            // still rereads its embedded resource.
            container.Register(
                Component.For<IElectricComponentIpcValuesProvider>().ImplementedBy<ElectricComponentIpcValuesProvider>().LifestyleSingleton(),
                Component.For<IElectricComponentLoadcellValuesProvider>().ImplementedBy<ElectricComponentLoadcellValuesProvider>().LifestyleSingleton(),
                Component.For<IElectricComponentMotorValuesProvider>().ImplementedBy<ElectricComponentMotorValuesProvider>().LifestyleSingleton(),
                Component.For<IElectricComponentRtcValuesProvider>().ImplementedBy<ElectricComponentRtcValuesProvider>().LifestyleSingleton(),
                Component.For<IElectricComponentTerminalValuesProvider>().ImplementedBy<ElectricComponentTerminalValuesProvider>().LifestyleSingleton()
                );
        }
    }
}
