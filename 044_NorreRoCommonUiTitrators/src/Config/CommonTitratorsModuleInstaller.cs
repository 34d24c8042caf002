/*
 * Sets up the common titrator module: the constructor hands the base installer two view keys
 * mapped to XAML view-map paths, and DoInstall registers the translation classes.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Engine;
using PRIRONOR.Translations;
using System.Collections.Generic;

namespace NorreRo.CommonUi.Titrators.Config
{
    internal class CommonTitratorsModuleInstaller : ModuleInstaller
    {
        public CommonTitratorsModuleInstaller()
        {
                SetModuleDictionaries(new Dictionary<string, string> {
                    { "TestEquipment", "Screens/TestEquipment/TestEquipmentScreenViewMap.xaml" },
                    { "FinalScreen", "Screens/FinalScreen/FinalScreenViewMap.xaml" }
                });
        }

        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            // Every Translation subclass in this assembly is a singleton, so all consumers share
            // one instance of each.
            container.Register(
                Classes.FromThisAssembly().BasedOn<Translation>().LifestyleSingleton()
            );
        }
    }
}
