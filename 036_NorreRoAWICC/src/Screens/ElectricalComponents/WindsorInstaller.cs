/*
 * Registers this screen's components with a Castle Windsor container: the wizard view model under
 * a fixed name, every section view model in the assembly, and a factory interface for creating
 * them.
 */
namespace NorreRo.AWICC.Screens.ElectricalComponents
{
    using System;

    using Castle.Facilities.TypedFactory;
    using Castle.MicroKernel.Registration;
    using Castle.MicroKernel.SubSystems.Configuration;
    using Castle.Windsor;

    using NorreRo.AWICC.Screens.ElectricalComponents.ViewModel;
    using NorreRo.Engine.ViewModels.Wizard;

    public class WindsorInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // Everything is transient, so each resolve yields a new instance; WithServiceBase
            // registers each section class under the IElectricalComponentSectionViewModel<> type
            // it implements, and AsFactory has Windsor implement the factory by resolving from the
            // container.
            container.Register(Component.For<IWizardViewModel>()
                                        .ImplementedBy<ElectricalComponentsViewModel>()
                                        .LifestyleTransient()
                                        .Named("ELECTRICAL-COMPONENTS"),
                               Classes.FromThisAssembly()
                                      .BasedOn(typeof(IElectricalComponentSectionViewModel<>))
                                      .WithServiceBase()
                                      .LifestyleTransient(),
                               Component.For<IElectricalComponentSectionViewModelsFactory>()
                                        .AsFactory());
        }
    }
}
