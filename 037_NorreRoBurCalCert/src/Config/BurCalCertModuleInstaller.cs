/*
 * Registers the burette calibration certificate module with the Windsor container. The constructor
 * passes the base ModuleInstaller a map from view keys to XAML view map files. DoInstall runs
 * three steps in order. It first runs the domain, application and infrastructure dependency
 * installers. It then chains this module's extension methods for external, master, workflow,
 * titrator, connection, restart-test and Lars components. Finally it registers translations and
 * the memo store service, then runs the shared installer sets.
 */
using System.Collections.Generic;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.BurCalCert.Extensions;
using NorreRo.CommonUi.Titrators.Config;
using NorreRo.Engine;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Translations;
using PRIRONOR.Certificates.BurCalCert.Application.Config;
using PRIRONOR.Certificates.BurCalCert.Domain.Config;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Config;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Translations;
using NorreRo.BurCalCert.Services;

namespace NorreRo.BurCalCert.Config
{
    /// <summary>
    /// Installer for Certificate Module
    /// </summary>
    public class BurCalCertModuleInstaller : ModuleInstaller
    {
        public BurCalCertModuleInstaller()
        {
            // Each key names a view and each value is the XAML view map file for it; the whole map
            // is handed to SetModuleDictionaries once, at construction.
            var views = new Dictionary<string, string>
            {
                {"Root", "RootViewMap.xaml"},
                {"Master", "Master/MasterViewMap.xaml"},
                {"Device", "Screens/Device/DeviceScreenViewMap.xaml"},
                {"Import", "Screens/Import/ImportScreenViewMap.xaml"},
                { "BuretteCalibration", "Screens/BuretteCalibration/BuretteScreenViewMap.xaml"},
                {"Final", "Screens/FinalScreen/FinalScreenViewMap.xaml"}
            };
            SetModuleDictionaries(views);
        }

        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new System.ArgumentNullException(nameof(container));
            }

            container.Install(new PRIRONOR.Certificates.BurCalCert.Domain.Config.DependencyInstaller());
            container.Install(new PRIRONOR.Certificates.BurCalCert.Application.Config.DependencyInstaller());
            container.Install(new PRIRONOR.Certificates.BurCalCert.Infrastructure.Config.DependencyInstaller());

            container
                .InstallExternalComponents()
                .InstallMasterComponents()
                .InstallWorkflow()
                .InstallTitratorsCommonModule()
                .InstallLarsConnection()
                .InstallRestartTest()
                .InstallLars();

            // Every Translation subclass found in this assembly is registered as itself and as
            // ICertificateTranslations with a singleton lifestyle, so every resolve shares one
            // instance.
            container.Register(
                Classes.FromThisAssembly().BasedOn<Translation>()
                    .WithServiceSelf().WithServiceInterfaces(false, new[] { typeof(ICertificateTranslations) })
                    .LifestyleSingleton(),
                Component.For<IMemoStoreService>().ImplementedBy<MemoStoreService>()
                );

            // These shared installer sets run after this module's own registrations.
            container.RunAllInstallersFromDDDCoreWindsor().RunAllInstallersFromSharedWindsor().RunAllInstallersFromNorreRoCommonApplication();
        }
    }
}
