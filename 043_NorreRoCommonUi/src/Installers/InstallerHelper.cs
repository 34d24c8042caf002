/*
 * Extension methods on a Castle Windsor container that register the shared UI's view models,
 * screen elements, dialogs and typed factories. Every method throws ArgumentNullException for a
 * null container, either directly or through the overload it forwards to, and returns that same
 * container so calls can be chained. Wizard screens are registered under IWizardViewModel with a
 * name the caller chooses. Screen elements are registered under IScreenElement with a name that
 * defaults to a fixed string. Code that resolves them must use exactly that name. Components
 * registered with AsFactory rely on Windsor's typed factory facility having been added to the
 * container.
 */
using System;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.CommonUi.Screens.AdditionalEquipment.Factories;
using NorreRo.CommonUi.Screens.AdditionalEquipment.ViewModel;
using NorreRo.CommonUi.Screens.AttemptLimitationDialogs;
using NorreRo.CommonUi.Screens.AttemptLimitationDialogs.ViewModel;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.CommonUi.Screens.AuditabilityDialog.V2;
using NorreRo.CommonUi.Screens.BusyDialog;
using NorreRo.CommonUi.Screens.CancelTestDialog;
using NorreRo.CommonUi.Screens.CancelTestDialog.Providers;
using NorreRo.CommonUi.Screens.CancelTestDialog.ViewModel;
using NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs;
using NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcManualSwitchDialog.ViewModel;
using NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcRestartTestDialog.ViewModel;
using NorreRo.CommonUi.Screens.Customer.ViewModel;
using NorreRo.CommonUi.Screens.InitResume;
using NorreRo.CommonUi.Screens.InitResume.ViewModel;
using NorreRo.CommonUi.Screens.SelectEquipment.Abstractions;
using NorreRo.CommonUi.Screens.SelectEquipment.Factories;
using NorreRo.CommonUi.Screens.SelectEquipment.Services;
using NorreRo.CommonUi.Screens.SelectEquipment.ViewModels;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.AllWeightSets;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet;
using NorreRo.CommonUi.Screens.SelectWeighingDevices.ViewModel;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using NorreRo.CommonUi.Screens.TestLoadLookup.ViewModel;
using NorreRo.CommonUi.ScreenElements.DeviceLocation.ViewModel;
using NorreRo.CommonUi.ScreenElements.ImageHandler;
using NorreRo.CommonUi.ScreenElements.ImageHandler.ViewModel;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.Factories;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.ViewModels;
using NorreRo.CommonUi.ScreenElements.TemperatureInfo.ViewModel;
using NorreRo.CommonUi.ScreenElements.TestLoad;
using NorreRo.CommonUi.ScreenElements.TestLoad.ViewModel;
using NorreRo.CommonUi.ScreenElements.WeighingDeviceDetails;
using NorreRo.CommonUi.ScreenElements.WeighingDeviceDetails.ViewModel;
using NorreRo.CommonUi.ScreenElements.WeighingDeviceDisplayMode.ViewModel;
using NorreRo.CommonUi.ScreenElements.WeighingDeviceTestConditions.ViewModel;
using NorreRo.CommonUi.ScreenElements.WeightsThumbnail.ViewModel;
using NorreRo.CommonUi.Services.Screens;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Workflow.Screen;

namespace NorreRo.CommonUi.Installers
{
    public static class InstallerHelper
    {
        /// <summary>
        /// Registers StartViewModel under modelName, plus a singleton StartStepDefinition that
        /// receives workflowName and modelName as constructor values. workflowName is not checked
        /// and may be null.
        /// </summary>
        public static IWindsorContainer InstallStartScreenNamed(this IWindsorContainer container, string modelName, string workflowName)
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // An empty name is rejected with ArgumentNullException as well, not ArgumentException.
            if (string.IsNullOrEmpty(modelName))
            {
                throw new ArgumentNullException(nameof(modelName));
            }
        
            // If a component with modelName already exists, the whole call does nothing. No second
            // view model or step definition is added, so Windsor never sees a duplicate component
            // name.
            if (!container.Kernel.HasComponent(modelName))
            {
                container.Register(
                    Component.For<Engine.ViewModels.Wizard.IWizardViewModel, Screens.Start.ViewModel.StartViewModel>().ImplementedBy<Screens.Start.ViewModel.StartViewModel>()
                        .Named(modelName)
                        .LifestyleTransient(),
                    Component.For<Engine.Workflow.IWorkflowStepDefinition>()
                        .ImplementedBy<Screens.Start.StartStepDefinition>()
                        .LifestyleSingleton()
                        .DependsOn(Dependency.OnValue("workflowName", workflowName),
                                   Dependency.OnValue("modelName", modelName)));
            }

            return container;
        }

        /// <summary>
        /// Uses the start screen's pattern with ResumeViewModel and ResumeStepDefinition, including
        /// the skip when modelName is already registered.
        /// </summary>
        public static IWindsorContainer InstallInitResumeScreenNamed(this IWindsorContainer container, string modelName, string workflowName)
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (string.IsNullOrEmpty(modelName))
            {
                throw new ArgumentNullException(nameof(modelName));
            }

            if (!container.Kernel.HasComponent(modelName))
            {
                container.Register(
                    Component.For<Engine.ViewModels.Wizard.IWizardViewModel, ResumeViewModel>().ImplementedBy<ResumeViewModel>()
                        .Named(modelName)
                        .LifestyleTransient(),
                    Component.For<Engine.Workflow.IWorkflowStepDefinition>()
                        .ImplementedBy<ResumeStepDefinition>()
                        .LifestyleSingleton()
                        .DependsOn(Dependency.OnValue("workflowName", workflowName),
                                   Dependency.OnValue("modelName", modelName)));
            }

            return container;
        }

        /// <summary>
        /// Registers the customer screen under name, with the contact and info view models as
        /// unnamed transients. There is no HasComponent guard here, so a second call on the same
        /// container registers the same types again and Windsor rejects the duplicate names.
        /// </summary>
        public static IWindsorContainer InstallCustomerScreenNamed(
            this IWindsorContainer container,
            string name)
        {
            if (ReferenceEquals(container, null))
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            return container.Register(
                Component.For<CustomerContactViewModel>()
                         .LifestyleTransient(),
                Component.For<CustomerInfoViewModel>()
                         .LifestyleTransient(),
                Component.For<Engine.ViewModels.Wizard.IWizardViewModel, CustomerViewModel>().ImplementedBy<CustomerViewModel>()
                         .Named(name)
                         .LifestyleTransient());
        }

        /// <summary>
        /// Registers the device details element under name as an IScreenElement. It also registers
        /// WeighingDeviceCapacityViewModel as a transient and
        /// IWeighingDeviceDetailsViewModelFactory, whose implementation Windsor generates.
        /// </summary>
        public static IWindsorContainer InstallWeighingDeviceDetailsElement(
            this IWindsorContainer container,
            string name = "WEIGHING-DEVICE-DETAILS-ELEMENT")
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            return container.Register(
                Component.For<IWeighingDeviceDetailsViewModelFactory>().AsFactory(),
                Component.For<WeighingDeviceCapacityViewModel>()
                         .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<WeighingDeviceDetailsViewModel>()
                         .Named(name)
                         .LifestyleTransient());
        }

        /// <summary>
        /// Registers one transient IScreenElement under name. The default string is the key callers
        /// resolve it by, so changing the default changes the lookup name.
        /// </summary>
        public static IWindsorContainer InstallWeighingDeviceDisplayModeElement(
            this IWindsorContainer container,
            string name = "WEIGHING-DEVICE-DISPLAY-MODE")
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            return container.Register(
                Component.For<IScreenElement>().ImplementedBy<WeighingDeviceDisplayModeViewModel>()
                         .Named(name)
                         .LifestyleTransient());
        }

        /// <summary>
        /// Uses the same single named-element pattern, for the test conditions view model.
        /// </summary>
        public static IWindsorContainer InstallWeighingDeviceTestConditionsElement(
            this IWindsorContainer container,
            string name = "WEIGHING-DEVICE-TEST-CONDITIONS")
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            return container.Register(
                Component.For<IScreenElement>().ImplementedBy<WeighingDeviceTestConditionsViewModel>()
                         .Named(name)
                         .LifestyleTransient());
        }

        /// <summary>
        /// Registers the device location view model as a named IScreenElement, marked as a
        /// fallback.
        /// </summary>
        public static IWindsorContainer InstallDeviceLocationElement(
            this IWindsorContainer container,
            string name = "DEVICE-LOCATION-ELEMENT")
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            return container.Register(
                Component.For<IScreenElement>().ImplementedBy<DeviceLocationViewModel>()
                         .Named(name)
                         .IsFallback()
                         .LifestyleTransient());
        }

        /// <summary>
        /// Uses the same single named-element pattern, for the temperature info view model.
        /// </summary>
        public static IWindsorContainer InstallTemperatureInfoElement(
            this IWindsorContainer container,
            string name = "TEMPERATURE-INFO-ELEMENT")
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            return container.Register(
                Component.For<IScreenElement>().ImplementedBy<TemperatureInfoViewModel>()
                         .Named(name)
                         .LifestyleTransient());
        }

        /// <summary>
        /// Uses the same single named-element pattern, for the weights thumbnail view model; the
        /// method name and its default key differ slightly.
        /// </summary>
        public static IWindsorContainer InstallWeightThumbnailElement(
            this IWindsorContainer container,
            string name = "WEIGHTS-THUMBNAIL-ELEMENT")
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            return container.Register(
                Component.For<IScreenElement>().ImplementedBy<WeightsThumbnailViewModel>()
                         .Named(name)
                         .LifestyleTransient());
        }

        /// <summary>
        /// Takes no name. Image handler and cropping models are reached through
        /// IImageHandlerModelFactory and IImageCroppingModelFactory, whose implementations Windsor
        /// generates, while the models themselves are transients behind their interfaces.
        /// </summary>
        public static IWindsorContainer InstallImageHandlerElement(this IWindsorContainer container)
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            return container.Register(
                Component.For<IImageHandlerModel>().ImplementedBy<ImageHandlerViewModel>()
                         .LifestyleTransient(),
                Component.For<IImageHandlerModelFactory>().AsFactory(),
                Component.For<IImageCroppingModel>().ImplementedBy<ImageCroppingViewModel>()
                         .LifestyleTransient(),
                Component.For<IImageCroppingModelFactory>().AsFactory());
        }

        /// <summary>
        /// Forwards to the generic overload with SelectWeightSetsViewModel as the screen view
        /// model.
        /// </summary>
        public static IWindsorContainer InstallWeightSetScreenNamed(this IWindsorContainer container, string name)
        {
            return InstallWeightSetScreenNamed<SelectWeightSetsViewModel>(container, name);
        }

        /// <summary>
        /// TViewModel is registered only under IWizardViewModel, not under its own type, so it must
        /// be resolved through that interface by name. WeightSetModelFactory is a concrete
        /// singleton. IAllWeightSetWorkspaceFactory is generated by Windsor, and the workspace,
        /// filter and sort models are transients.
        /// </summary>
        public static IWindsorContainer InstallWeightSetScreenNamed<TViewModel>(this IWindsorContainer container, string name)
            where TViewModel : Engine.ViewModels.Wizard.IWizardViewModel
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            return container.Register(
                Component.For<IWeightSetModelFactory>().ImplementedBy<WeightSetModelFactory>().LifestyleSingleton(),
                Component.For<IAllWeightSetWorkspaceFactory>().AsFactory(),
                Component.For<IAllWeightSetWorkspace>().ImplementedBy<AllWeightSetsWorkspace>()
                         .LifestyleTransient(),
                Component.For<AllWeightSetFilterModel>()
                         .LifestyleTransient(),
                Component.For<AllWeightSetSortModel>()
                         .LifestyleTransient(),
                Component.For<Engine.ViewModels.Wizard.IWizardViewModel>().ImplementedBy<TViewModel>()
                         .Named(name)
                         .LifestyleTransient());
        }

        /// <summary>
        /// For both the original and the V2 auditability dialog, registers a generated factory and
        /// a transient view model. Before that, it scans for reason-description types.
        /// </summary>
        public static IWindsorContainer InstallAuditabilityDialog(this IWindsorContainer container)
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            container.Register(
                Classes.FromThisAssembly()
                       .BasedOn(typeof(IReasonDescriptions<,>))
                       .WithServiceAllInterfaces()
                       .LifestyleSingleton()
              );

            // The two factory interfaces and the two view model classes share simple names but
            // live in different namespaces, hence the fully qualified names. Both versions are
            // installed side by side.
            container
                .Register(
                    Component.For<Screens.AuditabilityDialog.IAuditabilityDialogFactory>().AsFactory()
                )
                .Register(
                    Component.For<Screens.AuditabilityDialog.ViewModel.AuditabilityDialogViewModel>()
                             .LifestyleTransient()
                );

            container
                .Register(
                    Component.For<Screens.AuditabilityDialog.V2.IAuditabilityDialogFactory>().AsFactory()
                )
                .Register(
                    Component.For<Screens.AuditabilityDialog.V2.ViewModel.AuditabilityDialogViewModel>()
                             .LifestyleTransient()
                );

            return container;
        }

        /// <summary>
        /// IBusyDialogFactory gets the concrete BusyDialogFactory, not a generated typed factory,
        /// and a new one is created on each resolve.
        /// </summary>
        public static IWindsorContainer InstallBusyDialog(this IWindsorContainer container)
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            return container
                .Register(
                    Component.For<IBusyDialogFactory>().ImplementedBy<BusyDialogFactory>()
                             .LifestyleTransient()
                );
        }

        /// <summary>
        /// Registers the test load lookup parts: two lookup models, a workspace and an overlay
        /// service as transients, and two generated factories. The dialog service uses the engine's
        /// LifestylePerWorkflow lifestyle.
        /// </summary>
        public static IWindsorContainer InstallTestLoadLookup(this IWindsorContainer container)
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            return container.Register(
                Component.For<LookupWeightModel>()
                         .LifestyleTransient(),
                Component.For<LookupWeightSetModel>()
                         .LifestyleTransient(),
                Component.For<ITestLoadLookupDialogService>().ImplementedBy<TestLoadLookupDialogService>()
                                                             .LifestylePerWorkflow(),
                Component.For<IOverlayVisualizationService>().ImplementedBy<OverlayVisualizationService>()
                                                             .LifestyleTransient(),
                Component.For<ILookupWeightModelFactory>().AsFactory(),
                Component.For<ITestLoadLookupWorkspaceFactory>().AsFactory(),
                Component.For<ITestLoadLookupWorkspace>().ImplementedBy<TestLoadLookupWorkspace>()
                         .LifestyleTransient());
        }

        /// <summary>
        /// Registers the generated cancel dialog factory, the abandon and restart dialog view
        /// models as transients, and DefaultRestartTestReasonsProvider.
        /// </summary>
        public static IWindsorContainer InstallCancelTestDialog(this IWindsorContainer container)
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            return container
                  .Register(
                      Component.For<ICancelTestDialogFactory>().AsFactory()
                  ).Register(
                      Component.For<AbandonTestDialogViewModel>()
                               .LifestyleTransient()
                  ).Register(
                      Component.For<RestartTestDialogViewModel>()
                               .LifestyleTransient()
                  )
                .Register(
                    Component.For<IRestartTestReasonsProvider>().ImplementedBy<DefaultRestartTestReasonsProvider>()
                             .IsFallback()
                );
        }

        /// <summary>
        /// Installs the standard cancel dialog, then registers TRestartTestReasonsProvider. Because
        /// the default provider is a fallback, resolving IRestartTestReasonsProvider returns
        /// TRestartTestReasonsProvider, also as a singleton by Windsor's default.
        /// </summary>
        public static IWindsorContainer InstallCancelTestDialog<TRestartTestReasonsProvider>(this IWindsorContainer container)
            where TRestartTestReasonsProvider : IRestartTestReasonsProvider
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            return container
                  .InstallCancelTestDialog()
                  .Register(
                      Component.For<IRestartTestReasonsProvider>().ImplementedBy<TRestartTestReasonsProvider>()
                  );
        }

        /// <summary>
        /// Registers the weighing device workspace, its filter model and a generated workspace
        /// factory. No wizard screen is registered here.
        /// </summary>
        public static IWindsorContainer InstallWeighingDeviceSelectionScreen(this IWindsorContainer container)
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            return container.Register(
                Component.For<WeighingDevicesFilterModel>()
                         .LifestyleTransient(),
                Component.For<IWeighingDevicesWorkspace>().ImplementedBy<WeighingDevicesWorkspace>()
                         .LifestyleTransient(),
                Component.For<IWeighingDevicesWorkspaceFactory>().AsFactory()
                );
        }

        /// <summary>
        /// ITestLoadViewModel&lt;&gt; is registered as an open generic, so Windsor closes it over
        /// whatever type is requested. For example, resolving ITestLoadViewModel&lt;X&gt; builds a
        /// transient TestLoadViewModel&lt;X&gt;.
        /// </summary>
        public static IWindsorContainer InstallTestLoadElement(this IWindsorContainer container)
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            return container.Register(
                Component.For(typeof(ITestLoadViewModel<>)).ImplementedBy(typeof(TestLoadViewModel<>))
                         .LifestyleTransient(),
                Component.For<ITestLoadViewModelFactory>().AsFactory());
        }

        /// <summary>
        /// Installs the generic screen with TestEquipmentViewModel, then adds
        /// EquipmentViewModelFactory under IEquipmentViewModelFactory and its own type, with
        /// Windsor's default singleton lifestyle. The null check in the generic overload throws
        /// before anything is registered. That overload's return value is dropped because it is the
        /// same container.
        /// </summary>
        public static IWindsorContainer InstallEquipmentSelectionScreen(this IWindsorContainer container, string screenName = "TEST-EQUIPMENT")
        {
            InstallEquipmentSelectionScreen<TestEquipmentViewModel>(container, screenName);

            container.Register(Component.For<IEquipmentViewModelFactory, EquipmentViewModelFactory>());

            return container;
        }

        /// <summary>
        /// screenName is not checked for null or empty. TScreenViewModel is registered under
        /// IWizardViewModel and under its own type. SelectEquipmentService is one shared instance,
        /// while workspaces and the view model factory are created per resolve.
        /// </summary>
        public static IWindsorContainer InstallEquipmentSelectionScreen<TScreenViewModel>(this IWindsorContainer container, string screenName = "TEST-EQUIPMENT")
            where TScreenViewModel : TestEquipmentBaseViewModel
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }
            return container.Register(
                Component.For<ISelectEquipmentWorkspaceFactory>()
                         .AsFactory(),
                Component.For<ISelectEquipmentService>()
                         .ImplementedBy<SelectEquipmentService>()
                         .LifestyleSingleton(),
                Component.For<ISelectEquipmentWorkspace>()
                         .ImplementedBy<SelectEquipmentWorkspace>()
                         .LifestyleTransient(),
                Component.For<ISelectEquipmentViewModelFactory>()
                         .ImplementedBy<SelectEquipmentViewModelFactory>()
                         .LifestyleTransient(),
                Component.For<Engine.ViewModels.Wizard.IWizardViewModel, TScreenViewModel>()
                         .Named(screenName)
                         .ImplementedBy<TScreenViewModel>()
                         .LifestyleTransient()
            );
        }

        /// <summary>
        /// The caller picks the concrete types. Requests for ImportCertificateViewModel produce a
        /// transient TImportViewModel, and ICertificateImportViewModelFactory resolves to a
        /// singleton TCertificateImportModelFactory.
        /// </summary>
        public static IWindsorContainer InstallImportCertificateScreenElements<TImportViewModel, TCertificateImportModelFactory>(this IWindsorContainer container)
            where TImportViewModel : ImportCertificateViewModel
            where TCertificateImportModelFactory : ICertificateImportViewModelFactory
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            return container.Register(
                Component.For<ICertificateImportViewModelFactory>()
                         .ImplementedBy<TCertificateImportModelFactory>()
                         .LifestyleSingleton(),
                Component.For<ImportCertificateViewModel>()
                         .ImplementedBy<TImportViewModel>()
                         .LifestyleTransient()
            );
        }

        /// <summary>
        /// OnlyNewServices drops the factory registration when ICaptureMethodSwitchDialogsFactory
        /// is already registered, so the existing one is kept. The two dialog view models are
        /// registered as transients regardless.
        /// </summary>
        public static IWindsorContainer InstallCaptureMethodSwitchDialogs(this IWindsorContainer container)
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            return container.Register(
                Component.For<ICaptureMethodSwitchDialogsFactory>().AsFactory().OnlyNewServices().LifestyleSingleton(),
                Component.For<LmdcManualSwitchDialogViewModel>()
                         .LifestyleTransient(),
                Component.For<LmdcRestartTestDialogViewModel>()
                         .LifestyleTransient()
                );
        }

        /// <summary>
        /// Uses the capture method dialogs' pattern, for the attempt limitation factory and
        /// UpdateLimitReachedDialogViewModel.
        /// </summary>
        public static IWindsorContainer InstallAttemptLimitationDialogs(this IWindsorContainer container)
        {
            if (container is null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            return container.Register(
                Component.For<IAttemptLimitationDialogsFactory>().AsFactory().OnlyNewServices().LifestyleSingleton(),
                Component.For<UpdateLimitReachedDialogViewModel>()
                         .LifestyleTransient()
                );
        }
    }
}
