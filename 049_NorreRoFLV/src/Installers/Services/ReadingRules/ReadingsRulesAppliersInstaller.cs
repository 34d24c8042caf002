/*
 * Registers ErrorOfIndicationReadingsRulesApplier as the singleton readings-rules applier for
 * error-of-indication reading view models, named ReadingsRuleApplier-EOI-Readings, so every
 * consumer shares one instance.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.FLV.Services;
using NorreRo.FLV.Services.Implementations;
using MT.CastleWindsor.Extensions;
using NorreRo.FLV.ViewModels.Tests;

namespace NorreRo.FLV.Installers.Services.ReadingRules
{
    public class ReadingsRulesAppliersInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<IReadingsRulesApplier<ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel>>()
                    .ImplementedBy<ErrorOfIndicationReadingsRulesApplier>()
                    .Named("ReadingsRuleApplier-EOI-Readings")
                    .LifestyleSingleton()
            );
        }
    }
}
