/*
 * Registers the common UI module's services with a Castle Windsor container and supplies the XAML
 * view-map paths that each installer owns. CommonUiInstaller.DoInstall first installs
 * CommonComponentsInstaller, which scans this assembly for command and translation classes and
 * adds the dialog and direct-connection services. It then registers the pager, image-processing,
 * indication-editing and header components. Each installer's constructor passes a key-to-path
 * dictionary to SetModuleDictionaries, so the view maps stay with the installer whose components
 * use them. Both installers throw on a null container before touching it.
 */
using System;
using System.Collections.Generic;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.CommonUi.ScreenElements.Pager;
using NorreRo.CommonUi.ScreenElements.Pager.Models;
using NorreRo.CommonUi.Services.Indications.Editing;
using NorreRo.CommonUi.Services.Indications.Editing.Impl;
using NorreRo.Controls.ImageProcessing;
using NorreRo.Controls.ImageProcessing.Impl;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels.Wizard;

namespace NorreRo.CommonUi.Installers
{
    /// <summary>
    /// Top-level installer for the module: installing it also installs CommonComponentsInstaller,
    /// so that installer does not have to be installed separately.
    /// </summary>
    public class CommonUiInstaller : ModuleInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // Runs before the registrations below, so the scanned commands, translations and
            // dialog services are already in the container; the OnlyNewServices checks in that
            // installer therefore only see what was registered before this call.
            container.Install(new CommonComponentsInstaller());

            container.Register(
                Component.For<IPager>().ImplementedBy<Pager>().LifestyleTransient(),
                Component.For<IImageProcessorFactory>().AsFactory(),
                Component.For<IImageProcessor>().ImplementedBy<ImageProcessor>().LifestyleTransient(),
                Component.For<IImageEncoderFactory>().ImplementedBy<ImageEncoderFactory>().LifestyleSingleton(),

                Component.For(typeof (IIndicationsEditableStateOperator<>)).ImplementedBy(typeof (SingleEditingMethodOperator<>)).LifestyleTransient(),
                Component.For<IHeaderModel>().ImplementedBy<NorreRo.CommonUi.Header.ViewModel.CertificateHeaderViewModel>().Named("DEFAULT-CERTIFICATE-HEADER").IsFallback().LifestyleTransient()
                );
        }

        public CommonUiInstaller()
        {
            // Keys are view-map names and values are XAML paths relative to this module; the whole
            // map is handed over in the constructor, before any install runs.
            SetModuleDictionaries(new Dictionary<string, string>
            {
                {"Start", "Screens/Start/StartViewMap.xaml"},
                {"Resume", "Screens/InitResume/ResumeViewMap.xaml"},
                {"Customer", "Screens/Customer/CustomerViewMap.xaml"},
                {"WeighingDeviceDisplayMode", "ScreenElements/WeighingDeviceDisplayMode/WeighingDeviceDisplayModeViewMap.xaml"},
                {"WeighingDeviceTestConditions", "ScreenElements/WeighingDeviceTestConditions/WeighingDeviceTestConditionsViewMap.xaml"},
                {"PagerStyles", "ScreenElements/Pager/Views/PagerStyles.xaml"},
                {"SelectedWeightSets", "Screens/SelectWeightSets/WeightSetViewMap.xaml"},
                {"SelectWeighingDevices", "Screens/SelectWeighingDevices/SelectWeighingDevicesViewMap.xaml"},
                {"DeviceLocation", "ScreenElements/DeviceLocation/DeviceLocationViewMap.xaml"},
                {"WeighingDeviceDetails", "ScreenElements/WeighingDeviceDetails/WeighingDeviceDetailsViewMap.xaml"},
                {"TemperatureInfo", "ScreenElements/TemperatureInfo/TemperatureInfoViewMap.xaml"},
                {"TestLoadLookup", "Screens/TestLoadLookup/TestLoadLookupViewMap.xaml"},
                {"ImageHandler", "ScreenElements/ImageHandler/ImageHandlerViewMap.xaml"},
                {"WeightsThumbnail", "ScreenElements/WeightsThumbnail/WeightsThumbnailViewMap.xaml"},
                {"TestLoad", "ScreenElements/TestLoad/TestLoadViewMap.xaml"},
                {"General", "ScreenElements/General/GeneralViewMap.xaml"},
                {"DefaultElementsStyles", "Templates/DefaultElements.xaml"},
                {"SelectEquipment", "Screens/SelectEquipment/SelectEquipmentViewMap.xaml"},
                {"NaviPanels", "Navigation/NavigationViewMap.xaml"},
                {"Headers", "Header/HeaderViewMap.xaml"},
                {"Equipment", "Screens/AdditionalEquipment/EquipmentViewMap.xaml"},
                {"ImportCertificate", "ScreenElements/ImportCertificate/CertificatesImportViewMap.xaml"}
            });
        }
    }

    /// <summary>
    /// Shared installer for commands, translations and dialogs; CommonUiInstaller installs it as
    /// the first step of its own install.
    /// </summary>
    public class CommonComponentsInstaller : ModuleInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // Both Classes scans take types from this assembly only: every Command subclass is
            // transient, so each resolve gives a fresh command, and every Translation subclass is
            // one shared instance.
            container.Register(
                                    Classes
                                        .FromThisAssembly()
                                        .BasedOn<NorreRo.Engine.ViewModels.Command>()
                                        .LifestyleTransient(),
                                    Classes
                                        .FromThisAssembly()
                                        .BasedOn<PRIRONOR.Translations.Translation>()
                                        .LifestyleSingleton(),
                                    Component.For<NorreRo.Engine.Services.IDialogService>()
                                                            .ImplementedBy<Services.Dialogs.DialogService>()
                                                            .OnlyNewServices()
                                                            .LifestyleSingleton(),
                                    Component.For<Services.IDirectConnectionService>()
                                        .ImplementedBy<Services.DirectConnectionService>()
                                        .OnlyNewServices()
                                        .LifestyleTransient()
                                    );
        }

        public CommonComponentsInstaller()
        {
            // View-map paths for the dialog screens, given in the same key-to-path form as in
            // CommonUiInstaller.
            SetModuleDictionaries(new Dictionary<string, string>
            {
                {"DialogService", "Services/Dialogs/DialogViewMap.xaml"},
                {"BusyDialog", "Screens/BusyDialog/BusyDialogViewMap.xaml"},
                {"AuditabilityDialog", "Screens/AuditabilityDialog/AuditabilityDialogViewMap.xaml"},
                {"CancelTestDialog", "Screens/CancelTestDialog/CancelTestDialogViewMap.xaml"},
                {"CaptureMethodSwitchDialogs", "Screens/CaptureMethodSwitchDialogs/CaptureMethodSwitchDialogsViewMap.xaml"},
                {"AttempLimitationDialogs", "Screens/AttemptLimitationDialogs/AttemptLimitationDialogsViewMap.xaml"}
            });
        }
    }
}
