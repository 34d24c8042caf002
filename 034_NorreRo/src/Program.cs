/*
 * Parses the command line into one of three argument types, takes an instance lock for that run
 * and then hands the arguments to RunApp; a parse failure or a lock that cannot be taken stops the
 * process after a message box. App receives a Bootstrap and the parsed arguments, loads
 * translations and registers the exception handler while it is constructed, then in OnStartup
 * registers its resources and itself in the container. It asks a flow factory for the flow that
 * matches the run action and awaits that flow to get the main window. Bootstrap owns the Windsor
 * container, builds it from the exe config's "castle" section plus assembly installers, and is the
 * single path for registering and resolving components. AppResourcesManager lets modules merge
 * resource dictionaries into the application's root resources.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using CommandLine;
using Castle.Core.Resource;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;
using NorreRo.Args;
using NorreRo.AppFlows;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Installers;
using NorreRo.Core.Service.Installers;
using NorreRo.Exceptions.Handling;
using NorreRo.InstanceLock;
using NorreRo.Properties;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Windsor.Installers;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.TD.Contracts.Windsor;
using PRIRONOR.Translations;



namespace NorreRo
{
    public partial class App : Application, IMiraCalApp
    {
        #region Constants

        /// <summary>
        ///   NorreRo name
        /// </summary>
        public const string NorreRo = "NorreRo";

        #endregion


        #region Fields

        /// <summary>
        /// All container access in App goes through this; Container exposes the same container.
        /// </summary>
        private readonly Bootstrap _bootstrap;
        private readonly RunArgs _runArgs;
        /// <summary>
        /// Stays null until the app flow returns a window; ScreenManagerClose uses null to choose
        /// between closing the window and shutting the app down.
        /// </summary>
        private Window _mainWindow;
        /// <summary>
        /// Only its token is used, handed to the app flow's Run.
        /// </summary>
        private readonly CancellationTokenSource _source = new CancellationTokenSource();

        #endregion

        #region Properties

        public string AppName
        {
            get { return "NorreRo.Core"; }
        }

        public IWindsorContainer Container
        {
            get { return _bootstrap.WindsorContainer; }
        }

        #endregion

        /// <summary>
        ///   Creates an instance of the <see cref="App" />.
        /// </summary>
        /// <exception cref="NotSupportedException">Protected member initializer is not supported.</exception>
        protected App() { throw new NotSupportedException("Initialization without arguments"); }

        /// <summary>
        ///   Creates an instance of the <see cref="App" />.
        /// </summary>
        public App(Bootstrap bootstrap, RunArgs runArgs)
            : base()
        {
            _bootstrap = bootstrap ?? throw new ArgumentNullException(nameof(bootstrap));
            _runArgs = runArgs ?? throw new ArgumentNullException(nameof(runArgs));

            // The resolved service is released in the finally block so the container lets go of it
            // even when the scan throws.
            var translationDiscoveryService = _bootstrap.Resolve<ITranslationDiscoveryService>();
            try
            {
                translationDiscoveryService.ScanTranslations();
            }
            finally
            {
                _bootstrap.Release(translationDiscoveryService);
            }
            

            // Registered in the constructor so the handler is in place before OnStartup creates
            // any window.
            _bootstrap.Resolve<IExceptionHandler>()
                      .Register();

            // Each Trace write is flushed at once, so trace output is not lost if the process ends
            // abruptly.
            Trace.AutoFlush = true;
        }

        protected override async void OnStartup(StartupEventArgs e)
        {
            // WPF formats bound values with en-US by default; overriding the Language metadata on
            // FrameworkElement makes every element use the current culture, and it has to happen
            // before base.OnStartup and any element is created.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)));
            base.OnStartup(e);


            // Wraps Application.Resources so components resolved from the container can merge
            // their dictionaries into the root resources; this and RegisterApp must come before
            // the flow factory builds the flow.
            _bootstrap.RegisterResourceManager(new AppResourcesManager(Resources));
            _bootstrap.RegisterApp(this);

            var appFlowFactory = _bootstrap.Resolve<IAppFlowFactory>();

            // The subscription is made before the flow runs, so a close request during the flow is
            // also handled.
            ScreenEventManager.Close += ScreenManagerClose;

            // The casts match the run action because ParseArgs stores exactly the verb type that
            // parsed; any other action throws.
            var appFlow =
                _runArgs.RunAction switch
                {
                    RunAction.NewCertificate      => appFlowFactory.NewCertificate((NewCertificateArgs) _runArgs),
                    RunAction.ResumeCertificate   => appFlowFactory.ResumeCertificate((ResumeCertificateArgs) _runArgs),
                    RunAction.Settings            => appFlowFactory.Settings((SettingsArgs) _runArgs),
                    _ => throw new ArgumentOutOfRangeException()
                };

            if (appFlow is null)
            {
                throw new Exception("Unknown operation.");
            }

            // When the flow raises RegisterSingletons, Bootstrap registers the certificate
            // navigation and proxy singletons.
            appFlow.RegisterSingletons += ( s, a ) => _bootstrap.RegisterSingletons();
            ScreenEventManager.CancelCertificate += () => Application.Current.Shutdown();

            var contextProvider = _bootstrap.Resolve<ITranslationsSourceProvider>();
            
        
            // OnStartup is async void, so an exception after this await is rethrown on the WPF
            // dispatcher, not returned to a caller.
            _mainWindow = await appFlow.Run(_source.Token);
            if (_mainWindow != null)
            {
                // The translations source gets the window's data context only when it is a
                // MainContext; otherwise it is passed null.
                contextProvider.Set(_mainWindow.DataContext as MainContext);
            }

            _mainWindow?.Show();
        }

        /// <summary>
        /// If no main window exists yet, for example because the flow has not returned one, the
        /// whole application is shut down instead.
        /// </summary>
        private void ScreenManagerClose()
        {
            if (_mainWindow != null)
            {
                _mainWindow.Close(); 
            }
            else
            {
                Current.Shutdown();
            }
        }
    }

    public partial class Startup
    {
        /// <summary>
        /// WPF requires the entry thread to be single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // Null means parsing failed and the error message was already shown.
            var runArgs = ParseArgs(args);

            if (runArgs is null)
            {
                return;
            }

            // The lock is built from the parsed arguments and disposed when RunApp returns, which
            // happens after the application exits.
            using (var appLock = InstanceLockFactory.CreateLock(runArgs))
            {
                var acquireResult = appLock.AcquireLock();

                if (!acquireResult.IsSuccessful)
                {
                    ShowError(acquireResult.ErrorMessage);
                    return;
                }

                RunApp(runArgs);
            }
        }

        /// <summary>
        /// Parses the three verbs case-insensitively and ignores unknown options; the chosen verb
        /// object is captured into runArgs, the integer from MapResult is discarded, and null is
        /// returned on any parse error.
        /// </summary>
        private static RunArgs ParseArgs(IEnumerable<string> args)
        {
            RunArgs runArgs = null;

            new CommandLine.Parser(opt =>
                       {
                           opt.IgnoreUnknownArguments = true;
                           opt.CaseSensitive = false;
                       })
                       .ParseArguments<NewCertificateArgs, ResumeCertificateArgs, SettingsArgs>(args)
                       .MapResult(
                                  (NewCertificateArgs opts) =>
                                  {
                                      runArgs = opts;
                                      return 0;
                                  },
                                  (ResumeCertificateArgs opts) =>
                                  {
                                      runArgs = opts;
                                      return 0;
                                  },
                                  (SettingsArgs opts) =>
                                  {
                                      runArgs = opts;
                                      return 0;
                                  },
                                  errs =>
                                  {
                                      // Any error, including no verb at all, leads here, so
                                      // launching the exe without arguments only shows this
                                      // message.
                                      ShowMessage("This application can not be launched as stand-alone.", MessageBoxImage.Error);
                                      return 1;
                                  });
            return runArgs;
        }

        private static void ShowError(string message)
        {
            ShowMessage(message, MessageBoxImage.Error);
        }

        private static void ShowMessage(string message, MessageBoxImage image, string title="") { MessageBox.Show(message, title, MessageBoxButton.OK, image); }
    }

    /// <summary>
    /// Merges resource dictionaries into the root dictionary it is constructed with; in OnStartup
    /// that is the application's Resources.
    /// </summary>
    public class AppResourcesManager : NorreRo.Engine.Modules.IRootAppResourcesManager
    {
        #region Fields

        private readonly ResourceDictionary _rootDictionary;

        #endregion

        public AppResourcesManager(ResourceDictionary rootDictionary)
        {
            _rootDictionary = rootDictionary ?? throw new ArgumentNullException(nameof(rootDictionary));
        }

        public void AddRootAppResource(ResourceDictionary dictionary)
        {
            if (dictionary is null)
            {
                throw new ArgumentNullException(nameof(dictionary));
            }

            // WPF searches merged dictionaries from the last added backwards, so a dictionary
            // added later wins for a duplicate key.
            _rootDictionary.MergedDictionaries.Add(dictionary);
        }
    }

    /// <summary>
    /// Owns the Windsor container for the whole process and disposes it; every registration and
    /// resolution in App goes through these helpers.
    /// </summary>
    public class Bootstrap : IBootstrap, IDisposable
    {
        #region Fields

        private readonly WindsorContainer _container;

        #endregion
        #region Properties

        public IWindsorContainer WindsorContainer => _container;

        public Castle.Core.Logging.ILogger Logger { get; }

        #endregion


        public Bootstrap()
        {
            // The container is built from the raw XML of the "castle" section in the exe's own
            // config file.
            _container = new WindsorContainer(new XmlInterpreter(new StaticContentResource(
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSection("castle").SectionInformation.GetRawXml())));

            // The XML may already add the typed factory facility; Windsor throws when the same
            // facility is added twice, hence the check.
            if (!_container.Kernel.GetFacilities().OfType<TypedFactoryFacility>().Any())
            {
                _container.AddFacility<TypedFactoryFacility>();
            }

            // Lets array and collection dependencies resolve to all registered implementations,
            // and to an empty collection when there are none.
            _container.Kernel.Resolver.AddSubResolver(new CollectionResolver(_container.Kernel, true));
            _container.Register(Component.For<IWindsorContainer>().Instance(_container),
                                Component.For<IBootstrap>().Instance(this)
                               );

            // Falls back to NullLogger so Logger is never null, even when no logger is configured.
            Logger = _container.Kernel.HasComponent(typeof(Castle.Core.Logging.ILogger)) ? _container.Resolve<Castle.Core.Logging.ILogger>() : Castle.Core.Logging.NullLogger.Instance;

            // Both static locators are set up before Install runs.
            WindsorServiceLocator.Setup(_container);
            MiracalServiceLocator.Init(this);

            Install();
        }

        /// <summary>
        /// Service clients are installed first, then installers from this assembly, then those from
        /// the four assemblies named by their installer types, in that order.
        /// </summary>
        private void Install()
        {
            _container.InstallCounterServiceClient()
                      .InstallValidationTokenServiceClient()
                      .InstallEventLogClient()
                      .InstallPrintingServiceClient()
                      .InstallDocumentRepositoryServiceClient()
                      .InstallDirectConnectProxyServiceClient()
                      .InstallAssignmentsServiceClient()
                      .Install(FromAssemblyOrdered.This());
            _container.Install(FromAssemblyOrdered.Containing<WindsorInstaller>());
            _container.Install(FromAssemblyOrdered.Containing<NorreRo.Core.Service.Installers.CoreInstaller>());
            _container.Install(FromAssemblyOrdered.Containing<NorreRo.Core.Installers.CoreInstaller>());
            _container.Install(FromAssemblyOrdered.Containing<Engine.Installers.EngineInstaller>());
        }



        public void RegisterResourceManager<TManager>(TManager manager)
            where TManager : Engine.Modules.IRootAppResourcesManager
        {
            _container.Register(Component.For<Engine.Modules.IRootAppResourcesManager>().Instance(manager));
        }

        internal void RegisterApp(IMiraCalApp app)
        {
            // A single instance serves both IAppInfo and IMiraCalApp.
            _container.Register(Component.For<IAppInfo, IMiraCalApp>().Instance(app).LifestyleSingleton());
        }

        public void Register(object instance)
        {
            if (instance is null)
            {
                throw new ArgumentNullException(nameof(instance));
            }

            // Registers only under the runtime type; registering a second instance of the same
            // type fails in Windsor with a duplicate component name.
            _container.Register(Component.For(instance.GetType()).Instance(instance));
        }

        /// <summary>
        /// Registers the instance under every interface it implements plus its own type; with
        /// overwriteExisting it is marked default so it wins over earlier registrations, and a
        /// registration conflict is logged as a warning and ignored.
        /// </summary>
        public void TryRegisterWithInterfaces(object instance, bool overwriteExisting = true, string overwriteNameWith=null)
        {
            if (instance is null)
            {
                throw new ArgumentNullException(nameof(instance));
            }

            try
            {
                var instanceName = instance.GetType().FullName;
                // Union drops duplicates, so the concrete type appears once in the service list.
                var reg = Component.For(instance.GetType().GetInterfaces().Union(new[] { instance.GetType() })).Instance(instance);

                if (overwriteExisting)
                {
                    reg = reg.IsDefault();
                }

                if (!string.IsNullOrWhiteSpace(overwriteNameWith))
                {
                    reg = reg.Named(overwriteNameWith);
                }

                _container.Register(reg);
            }
            catch (ComponentRegistrationException ex)
            {
                Logger.Warn(string.Format("Instance for {0} already registered. Overwritten: {1}. OverwrittenName: {2}. Ignoring...", instance, overwriteExisting, overwriteNameWith));
            }
        }

        public T Resolve<T>() { return _container.Resolve<T>(); }
        public void Resolve<T>(T instance)
        {
            if (instance is null)
            {
                throw new ArgumentNullException(nameof(instance));
            }
            _container.ResolveDependencies(instance);
        }

        public T TryResolve<T>()
            where T : class
        {


            // Returns null instead of letting Resolve throw when no component is registered for T.
            if (!_container.Kernel.HasComponent(typeof(T)))
            {
                return null;
            }

            return Resolve<T>();
        }

        public object Resolve(Type type) => _container.Resolve(type);

        public void Release(object value) => _container.Release(value);

        public void InstallFrom(Assembly assembly)
        {
            if (assembly is null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            _container.Install(FromAssemblyOrdered.Instance(assembly));
        }

        /// <summary>
        /// The navigation factory reads CertificateNavigation.Current on first resolve and the
        /// singleton keeps that instance, while the proxy is captured at the moment this runs.
        /// </summary>
        internal void RegisterSingletons()
        {
            
            _container.Register(Component.For<ICertificateNavigation>()
                                         .UsingFactoryMethod(() => CertificateNavigation.Current,false)
                                         .LifestyleSingleton());
         
            _container.Register(Component.For<IProxy>()
                                         .Instance(NorreRo.Core.Proxy.Current)
                                         .LifestyleSingleton());
        }

        /// <summary>
        /// Disposing the container disposes the components it tracks.
        /// </summary>
        public void Dispose() => _container?.Dispose();
    }

}
