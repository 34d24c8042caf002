/*
 * Registers Quickly1kgReadingRule as a transient readings rule for error-of-indication reading
 * view models, named ReadingsRule-EOI-Quickly1kg; each resolution builds a new rule, unlike the
 * singleton applier registered in ReadingsRulesAppliersInstaller.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.FLV.Services;
using NorreRo.FLV.Services.Implementations.ReadingRules.ErrorOfIndication;
using MT.CastleWindsor.Extensions;
using NorreRo.FLV.ViewModels.Tests;

namespace NorreRo.FLV.Installers.Services.ReadingRules
{
    public class ReadingsRulesInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<IReadingsRule<ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel>>()
                    .ImplementedBy<Quickly1kgReadingRule>()
                    .Named("ReadingsRule-EOI-Quickly1kg")
                    .LifestyleTransient()
            );
        }
    }
}
