// Stand-in for the PRIRONOR.Translations library (not served by any registry): only the members this program calls.
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.Translations.Impl;
using PRIRONOR.Translations.Infrastructure;

namespace PRIRONOR.Translations.Windsor
{
    /// <summary>
    /// Registers the translation services; every translation class that the container creates is
    /// filled with the texts of the current language.
    /// </summary>
    public class TranslationsInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<IFoldersSettings>().ImplementedBy<FoldersSettings>().IsFallback().LifestyleSingleton(),
                Component.For<ILanguageManager, LanguageManager>().ImplementedBy<LanguageManager>().LifestyleSingleton(),
                Component.For<ILanguageConverter>().ImplementedBy<LanguageConverter>().LifestyleSingleton(),
                Component.For<ITranslationLocationResolver>().ImplementedBy<TranslationLocationResolver>().LifestyleSingleton(),
                Component.For<TranslationStore>().LifestyleSingleton(),
                Component.For<ITranslationFactory>().ImplementedBy<TranslationFactory>().LifestyleSingleton(),
                Component.For<ITranslationDiscoveryService>().ImplementedBy<TranslationDiscoveryService>().LifestyleTransient());

            var kernel = container.Kernel;
            kernel.ComponentCreated += (model, instance) =>
            {
                if (instance is Translation translation)
                {
                    kernel.Resolve<TranslationStore>().Fill(translation);
                }
            };
        }
    }
}
