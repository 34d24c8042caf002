using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Castle.Windsor.Installer;
using MediatR;
using NorreRo.AWICC.Workflow;
using NorreRo.Engine.Installers;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Navigation.Navigator;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using PRIRONOR.Certificates.AWICC.Infrastructure.Installer;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Models.FsmSettings;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories.Impl;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.Translations;
using PRIRONOR.Translations.Windsor;
using PRIRONOR.WPF.MVVM;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;

// The screens' background writes to the certificate file race the next step under load: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The AWICC layers joined as the module installer joins them (DDD core, shared, application,
    /// infrastructure, domain, translations, the engine's navigation) over a temp folder that holds one
    /// checkweigher (one lane, one conveyor, one range). The wizard window is the test's: it records the
    /// screens the workflow shows, each a placeholder that is valid and saves (the screens' own view models
    /// need WPF); the test sends the commands a screen would send.
    /// </summary>
    /// <summary> The dialogs and services a screen is given but the test does not use: each call answers its type's default. </summary>
    internal sealed class Unused : Castle.DynamicProxy.IInterceptor
    {
        public void Intercept(Castle.DynamicProxy.IInvocation invocation) => invocation.ReturnValue =
            invocation.Method.ReturnType.IsValueType && invocation.Method.ReturnType != typeof(void) ? Activator.CreateInstance(invocation.Method.ReturnType) : null;
    }

    /// <summary>
    /// The technician's pace: the writes of the certificate file that a step starts in the background (the repositories
    /// do not await them) are done before the test's next step, as they are before a technician's next entry. Steps sent
    /// back to back let an older write land after a newer one, and the file lose the newer state.
    /// </summary>
    internal static class WritesPace
    {
        public static int Writing;

        /// <summary> Waits (at most a few seconds) until no write is queued on the thread pool or running. </summary>
        public static async Task Done()
        {
            for (var wait = 0; wait < 600 && (Volatile.Read(ref Writing) > 0 || ThreadPool.PendingWorkItemCount > 0); wait++)
                await Task.Delay(5);
        }
    }

    /// <summary> The module's certificate file storage, its writes counted for <see cref="WritesPace"/>. </summary>
    internal sealed class CountedStorage<TDomainModel, TDataModel> : IAwiccTemporaryStorageService<TDomainModel, TDataModel>
        where TDomainModel : class where TDataModel : class
    {
        private readonly IAwiccTemporaryStorageService<TDomainModel, TDataModel> _storage;
        public CountedStorage(IAwiccTemporaryStorageService<TDomainModel, TDataModel> storage) => _storage = storage;

        public async Task UpdateStorage(TDomainModel domainModel, CancellationToken cancellationToken)
        {
            Interlocked.Increment(ref WritesPace.Writing);
            try { await _storage.UpdateStorage(domainModel, cancellationToken); }
            finally { Interlocked.Decrement(ref WritesPace.Writing); }
        }

        public Task RegisterStorage(string certificateId, string certificateCode, CancellationToken cancellationToken) => _storage.RegisterStorage(certificateId, certificateCode, cancellationToken);
        public Task RegisterExistingStorage(string certificateId, string certificateCode, string filePath, CancellationToken cancellationToken) =>
            _storage.RegisterExistingStorage(certificateId, certificateCode, filePath, cancellationToken);
        public Task<TDataModel> GetFromStorage(CancellationToken cancellationToken) => _storage.GetFromStorage(cancellationToken);
        public Task<TDataModelObject> GetFromStorage<TDataModelObject>(CancellationToken cancellationToken) where TDataModelObject : class => _storage.GetFromStorage<TDataModelObject>(cancellationToken);
        public Task UpdateCertificateData(PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate.CertificateDataModel certificateDataModel, CancellationToken cancellationToken) =>
            _storage.UpdateCertificateData(certificateDataModel, cancellationToken);
    }

    /// <summary> The test's steps sent at the technician's pace. </summary>
    internal sealed class PacedMediator : IMediator
    {
        private readonly IMediator _mediator;
        public PacedMediator(IMediator mediator) => _mediator = mediator;

        public async Task<TResponse> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default)
        {
            var response = await _mediator.Send(request, cancellationToken);
            await WritesPace.Done();
            return response;
        }

        public async Task Send(IRequest request, CancellationToken cancellationToken = default)
        {
            await _mediator.Send(request, cancellationToken);
            await WritesPace.Done();
        }

        public Task Publish<TNotification>(TNotification notification, CancellationToken cancellationToken = default) where TNotification : INotification =>
            _mediator.Publish(notification, cancellationToken);
    }

    internal sealed class AwiccHost : IDisposable
    {
        private sealed class Folder : ICertificateStoragePathProvider, IWorkflowStateStoragePathProvider
        {
            private readonly string _path;
            public Folder(string path) => _path = path;
            public string GetStoragePath(string certificateCode) => _path;
            public string GetStorageName(string contextName) => contextName;
            public Task<string> GetStoragePath(CancellationToken cancellationToken) => Task.FromResult(_path);
        }

        /// <summary> The user's project and report settings, left at their defaults. </summary>
        private sealed class Defaults : Castle.DynamicProxy.IInterceptor
        {
            public void Intercept(Castle.DynamicProxy.IInvocation invocation) => invocation.ReturnValue =
                invocation.Method.ReturnType.IsValueType ? Activator.CreateInstance(invocation.Method.ReturnType) : null;
        }

        private sealed class DeviceServiceFactory : IServiceClientFactory<IDeviceService>
        {
            private readonly DataFolder _folder;
            public DeviceServiceFactory(DataFolder folder) => _folder = folder;
            public PRIRONOR.TD.Contracts.Tokens.IResourceSnapshot<PRIRONOR.TD.Contracts.Tokens.IValidationToken> TokenSnapshot { get; set; }
            public Castle.Core.Logging.ILogger Logger { get; set; }
            public IDeviceService CreateClient(Uri serviceUri, System.ServiceModel.Channels.Binding binding = null) => CreateClient();
            public IDeviceService CreateClient() => new PRIRONOR.TD.Contracts.Clients.Devices.Impl.DeviceServiceClient(
                new System.ServiceModel.BasicHttpBinding(), new System.ServiceModel.EndpointAddress("http://localhost/devices"), _folder);
            public void ReleaseClient(IDeviceService client) { }
        }

        /// <summary> The signed-in technician and the program's folders (the host's DSM utilities). </summary>
        private sealed class SignedInTechnician : IDsmUtilitiesWrapper
        {
            public SignedInTechnician(string folder) => LocalUserAppDataPath = folder;
            public string GetDsmUserName() => "TECH";
            public string GetUserAttributeFromDrm(string technicianNumber, string attributeName) => attributeName == "FirstName" ? "Ann" : attributeName == "LastName" ? "Lee" : null;
            public string LocalUserAppDataPath { get; }
            public string LocalUserAppDataConfigPath => LocalUserAppDataPath;
            public string LocalUserAppDataSetupPath => LocalUserAppDataPath;
            public string LocalDataRootPath => LocalUserAppDataPath;
            public string ApplicationRootPath => LocalUserAppDataPath;
        }

        /// <summary> The running program (the host registers itself as the app). </summary>
        private sealed class App : IAppInfo
        {
            public string AppName => "NorreRo";
        }

        private readonly string _folder;
        private readonly bool _ownsFolder;

        /// <summary> A host over a new folder, or over the folder of a host that ran before (a new process of the program). </summary>
        public AwiccHost(string folder = null)
        {
            _ownsFolder = folder == null;
            _folder = folder ?? Directory.CreateTempSubdirectory("awicc-screens").FullName;
            var data = new DataFolder(_folder);
            data.WriteList("customers.xml", "Customers", new[] { new Customer { Id = 7, Name = "Dairy Ltd", City = "Leeds" } });
            data.WriteList("devices.xml", "Devices", new[]
            {
                new Device { Id = 42, CustomerId = 7, ModelType = "Checkweigher", ModelName = "C35", SerialNumber = "SN-42" }
            });
            Directory.CreateDirectory(Path.Combine(_folder, "automaticWeighing"));
            using (var file = File.Create(Path.Combine(_folder, "automaticWeighing", "42.xml")))
            {
                new XmlSerializer(typeof(AutomaticWeighing.Device)).Serialize(file, new AutomaticWeighing.Device
                {
                    AutomaticWeighingType = AutomaticWeighingType.Check, Class = "XIII_1",
                    MassUnitOfMeasure = MassUnitOfMeasure.Gram, SpeedUnitOfMeasure = SpeedUnitOfMeasure.MetersPerMinute, LengthUnitOfMeasure = LengthUnitOfMeasure.Millimeter,
                    Conveyors = new[] { new AutomaticWeighing.Conveyor { Number = 1, Ranges = new[] { new AutomaticWeighing.Range { Number = 1, Capacity = 600, DValue = 0.1m, E = 0.1m } } } },
                    Lanes = new[] { new AutomaticWeighing.Lane { Number = 1 } }
                });
            }

            var proxies = new Castle.DynamicProxy.ProxyGenerator();
            CertificatesFolder = Directory.CreateDirectory(Path.Combine(_folder, "certificates")).FullName;
            var store = new Folder(CertificatesFolder);
            Container.AddFacility<TypedFactoryFacility>();
            Container.Kernel.Resolver.AddSubResolver(new CollectionResolver(Container.Kernel, true));
            Container.Register(
                Component.For<IWindsorContainer>().Instance(Container),
                Component.For(typeof(IAwiccTemporaryStorageService<,>)).ImplementedBy(typeof(CountedStorage<,>)).LifestyleTransient(),
                Component.For<IServiceClientFactory<IArmService>>().Instance(new ArmServiceStandInClientFactory(data)),
                Component.For<IArmService>().UsingFactoryMethod(k => k.Resolve<IServiceClientFactory<IArmService>>().CreateClient()).LifestyleTransient(),
                Component.For<IServiceClientFactory<IDeviceService>>().Instance(new DeviceServiceFactory(data)),
                Component.For<PRIRONOR.TD.Contracts.Counters.ICounterManager>().Instance(new CounterServiceStandIn(data)),
                Component.For<IAppInfo>().Instance(new App()),
                Component.For<Castle.Core.Logging.ILogger>().Instance(Castle.Core.Logging.NullLogger.Instance),
                Component.For<IDsmUtilitiesWrapper>().Instance(new SignedInTechnician(_folder)),
                Component.For<IAwiccProjectSettings>().Instance(proxies.CreateInterfaceProxyWithoutTarget<IAwiccProjectSettings>(new Defaults())),
                Component.For<IServiceProviderReportSettings>().Instance(proxies.CreateInterfaceProxyWithoutTarget<IServiceProviderReportSettings>(new Defaults())),
                Component.For<MiracalVersion>().Instance(Version),
                Component.For<ICertificateStoragePathProvider, IWorkflowStateStoragePathProvider>().Instance(store));
            Container.Install(FromAssembly.Containing<PRIRONOR.TypeMapping.Windsor.TypeMappingWindsorInstaller>());
            Container.Install(FromAssembly.Containing<PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller>());
            Container.Install(FromAssembly.Containing<RootInstaller>());
            Container.Install(FromAssembly.Containing<SharedInstaller>());
            Container.Install(FromAssembly.Containing<ApplicationInstaller>());
            Container.Install(FromAssembly.Containing<InfrastructureInstaller>());
            Container.Install(FromAssembly.Containing<DomainInstaller>());
            Container.Install(new TranslationsInstaller(), new EngineInstaller());
            // As AwiccModuleInstaller registers it (the module installer itself scans its WPF assembly).
            Container.Register(Component.For<PRIRONOR.Certificates.Shared.Repositories.ICertificateIdValidator>()
                .ImplementedBy<PRIRONOR.Certificates.Shared.Repositories.Impl.DefaultCertificateIdValidator>().IsFallback().LifestyleSingleton());
            NorreRo.Core.WindsorServiceLocator.Setup(Container);
        }

        public WindsorContainer Container { get; } = new WindsorContainer();

        /// <summary> The folder the host's data and certificates live in. </summary>
        public string Root => _folder;

        /// <summary> Device 42 as a user's registry gives it (manufacturer, asset number and e left empty where the ranges leave it): a checkweigher of one lane and one conveyor. </summary>
        public void RegistryDevice(params AutomaticWeighing.Range[] ranges)
        {
            new DataFolder(_folder).WriteList("devices.xml", "Devices", new[]
            {
                new Device { Id = 42, CustomerId = 7, ModelType = "Checkweigher", ModelName = "C33", SerialNumber = "SN-42", Manufacturer = "", AssetNumber = "" }
            });
            using (var file = File.Create(Path.Combine(_folder, "automaticWeighing", "42.xml")))
                new XmlSerializer(typeof(AutomaticWeighing.Device)).Serialize(file, new AutomaticWeighing.Device
                {
                    AutomaticWeighingType = AutomaticWeighingType.Check, Class = "XIII_1",
                    MassUnitOfMeasure = MassUnitOfMeasure.Gram, SpeedUnitOfMeasure = SpeedUnitOfMeasure.MetersPerMinute, LengthUnitOfMeasure = LengthUnitOfMeasure.Millimeter,
                    Conveyors = new[] { new AutomaticWeighing.Conveyor { Number = 1, Ranges = ranges } },
                    Lanes = new[] { new AutomaticWeighing.Lane { Number = 1 } }
                });
        }

        /// <summary> Where the module keeps its certificate files. </summary>
        public string CertificatesFolder { get; }

        public MiracalVersion Version { get; } = new MiracalVersion(FileVersionInfo.GetVersionInfo(typeof(AwiccHost).Assembly.Location));

        /// <summary> What the test sends as a screen would, at the technician's pace. </summary>
        public IMediator Mediator => new PacedMediator(Container.Resolve<IMediator>());

        /// <summary> What the workflow factory sends for a new certificate of device 42. </summary>
        public async Task CreateCertificate()
        {
            var created = await Mediator.Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-42", ServiceProvider = "SP-1"
            });
            Ok(created);
        }

        public static void Ok<T>(CSharpFunctionalExtensions.Result<T, IValidationState> result)
        {
            if (result.IsFailure)
                throw new Xunit.Sdk.XunitException(string.Join("; ", result.Error.ToErrors().Select(e => e.PropertyName + " " + e.ErrorCode + " " + e.ErrorMessage)));
        }

        /// <summary> The module's main workflow as the module installer registers it, over the engine's navigation hub. </summary>
        internal sealed record Run(AwiccWorkflow Workflow, Wizard Wizard, NavigationAutomation Navigation);

        public Run NewWorkflow()
        {
            var wizard = new Wizard();
            var hub = new WizardNavigationHub();
            var navigation = new NavigationAutomation(hub);
            var workflow = new AwiccWorkflow(wizard, wizard, wizard, Container.Resolve<ITranslationFactory>(), Container.Resolve<IRequestCourier>(),
                navigation, Container.Resolve<IDialogContextFactory>(), new TechnicianRecord("T-1", "Tech"), Version, hub,
                new FileWorkflowStateStorageResolver<AwiccWorkflowState>(Container.Resolve<IWorkflowStateStoragePathProvider>()),
                Container.Resolve<IAnyEventSubscriptionManager>(), Container.Resolve<ITranslationLocationResolver>(),
                new ScreenMonitorService<CertificateTestIdDto>(Container.Resolve<IMediator>()));
            return new Run(workflow, wizard, navigation);
        }

        public void Dispose()
        {
            Container.Dispose();
            if (!_ownsFolder)
                return;
            // The repositories write the certificate file in the background: a write may still be finishing.
            for (var attempt = 0; ; attempt++)
            {
                try { Directory.Delete(_folder, true); return; }
                catch (IOException) when (attempt < 20) { Thread.Sleep(100); }
            }
        }
    }

    /// <summary>
    /// The wizard window: records each screen the workflow shows (by its model name) with the commands it
    /// offers; each screen is a placeholder that is valid and saves.
    /// </summary>
    internal sealed class Wizard : IWizardModelInteractionBroker, IWizardViewModelFactory, IDisposable
    {
        internal sealed class Screen : IWizardViewModel
        {
            public Screen(string name) => Name = name;
            public string Name { get; }
            public IEnumerable<Notification> Notifications => Enumerable.Empty<Notification>();
            public int NotificationCount => 0;
            public NotificationSeverity NotificationHighestSeverity => default;
            public bool IsValid { get; set; } = true;
            public Task<bool> Save(CancellationToken cancellationToken) => Task.FromResult(true);
            public Task Initialize(CancellationToken cancellationToken) => Task.CompletedTask;
            public void Dispose() { }
        }

        public List<string> Shown { get; } = new List<string>();
        public HashSet<string> Invalid { get; } = new HashSet<string>();
        public string Current => Shown.LastOrDefault();
        public WorkflowCommands Commands { get; private set; }
        public bool Closed { get; private set; }

        public TModel CreateModel<TModel>(string name) where TModel : IWizardViewModel => (TModel)(IWizardViewModel)new Screen(name) { IsValid = !Invalid.Contains(name) };
        public TModel CreateModel<TModel>() where TModel : IWizardViewModel => CreateModel<TModel>(typeof(TModel).Name);
        public void ReleaseModel(IWizardViewModel model) { }

        public Task SetWizardStep(IWizardViewModel model, IChangeableString title, WorkflowCommands commands, WizardStepMode stepMode = WizardStepMode.Regular,
            string navigationModelName = null, string headerModelName = null, CancellationToken cancellationToken = default)
        {
            Shown.Add(((Screen)model).Name);
            Commands = commands;
            return Task.CompletedTask;
        }

        public void Close() => Closed = true;
        public void SetHeaderContent(IInitializable headerContent) { }
        public Task SetHeaderContent(IInitializable headerContent, CancellationToken cancellationToken) => Task.CompletedTask;
        public void SetFooterContent(IInitializable footerContent) { }
        public Task ShowWizard() => Task.CompletedTask;
        public void Dispose() { }
    }
}
