/*
 * Drives a certificate's screen sequence. The constructor loads the certificate's business
 * assembly, merges its view map into the window resources and either resolves a new certificate or
 * deserializes one from a saved XML document, then registers it with the service locator.
 * StartCertificate or ResumeCertificate then builds a view model for each defined screen into
 * _screenEntities and fills Screens, a linked list kept in definition-index order. MoveNext and
 * MovePrevious choose a target through NextScreen or PreviousScreen and pass it to OnNavigating,
 * which inserts new screens into the list and makes a node current. SaveCurrentScreen logs the
 * current screen into the certificate and, when a change resets tests, rebuilds the entities of
 * the screens that follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Contracts.Common;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;

namespace NorreRo.Core
{
    public class CertificateNavigation : ICertificateNavigation
    {
        /// <summary>
        /// Certificate definition: assemblies, class name, view map path and the ordered
        /// Screens.Items array, whose positions become ScreenItem.Index.
        /// </summary>
        private readonly CertificateItem _cert;
        /// <summary>
        /// Runtime certificate model, resolved or deserialized in the constructor; it is null when
        /// the created object doesn't implement ICertificate, and then none of the constructor's
        /// certificate setup runs.
        /// </summary>
        private readonly PRIRONOR.Certificates.Common.Models.ICertificate _certificate;
        /// <summary>
        /// Node of Screens currently shown; it stays null until the first OnNavigating call inserts
        /// a screen.
        /// </summary>
        private LinkedListNode<ScreenItem> _currentScreen;
        /// <summary>
        /// Set only when a new screen is inserted; SaveCurrentScreen subtracts it from the current
        /// time to get the time spent.
        /// </summary>
        private DateTime _screenStart;
        /// <summary>
        /// Set true once InitializeScreens has completed; OnNavigating polls it before doing
        /// anything.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Background build started by StartCertificate; OnNavigating checks it for a fault while
        /// waiting.
        /// </summary>
        private Task _initializing;
        /// <summary>
        /// Visited screens in display order; each node's Index is the screen's position in
        /// _cert.Screens.Items, which is how new nodes find their place.
        /// </summary>
        private LinkedList<ScreenItem> Screens { get; set; }
        /// <summary>
        /// One view model per screen definition, keyed by the Screen object; ResetScreenEntity
        /// replaces an entry in place when that screen is rebuilt.
        /// </summary>
        private readonly IDictionary<Screen, MiraCalBaseViewModel> _screenEntities;

        /// <summary>
        /// Receives the certificate's view-map ResourceDictionary once, during construction.
        /// </summary>
        private Action<ResourceDictionary> AddWindowResources { get; set; }
        /// <summary>
        /// Called with each entity that becomes current.
        /// </summary>
        private Action<MiraCalBaseViewModel> UpdateCurrentContext { get; set; }
        public delegate void ResetWindowResourcesDelegate(ResourceDictionary rd);

        private static readonly object LockObject = new object();
        private static ICertificateNavigation _current;
        /// <summary>
        /// Process-wide navigation instance. A set takes effect only while nothing is stored, so
        /// the first assigned instance stays and later assignments are ignored.
        /// </summary>
        public static ICertificateNavigation Current
        {
            get
            {
                return _current;
            }
            set
            {
                if (_current == null)
                {
                    lock (LockObject)
                    {
                        _current = value;
                    }
                }
            }
        }

        public string DefaultServiceProvider { get; private set; }

        public string AssignmentId { get; set; }
        
        public string AssignmentContactData { get; set; }

        /// <summary>
        /// Removes from Screens every node whose definition lists options and rebuilds that
        /// screen's view model, so a later visit starts fresh; screens without options stay.
        /// </summary>
        public void ResetTestScreens()
        {
            // ToList takes a snapshot because nodes are removed during the loop.
            foreach (var screen in Screens.ToList())
            {
                if (screen.Screen.GetOptions().Any())
                {
                    Screens.Remove(screen);
                    ResetScreenEntity(screen.Screen);
                }
            }
        }

        /// <summary>
        /// isResumed decides whether identifying fields are stamped onto the certificate; a
        /// non-null doc is a saved certificate that is deserialized instead of resolving a new one.
        /// </summary>
        public CertificateNavigation(bool isResumed, CertificateItem cert, string certCode, string defaultServiceProvider,
            string assignmentContactData, Device device, XmlDocument doc, Action<ResourceDictionary> reset,
            Action<MiraCalBaseViewModel> updateContext, string serviceOrderNumber, string assignmentId,
            ICmcDataProvider cmcDataProvider)
        {
            _cert = cert;
            _screenEntities = new Dictionary<Screen, MiraCalBaseViewModel>();
            DefaultServiceProvider = defaultServiceProvider;
            AssignmentId = assignmentId;
            AssignmentContactData = assignmentContactData;
            AddWindowResources = reset;
            UpdateCurrentContext = updateContext;
            _assemblies = new Dictionary<string, Assembly>();

            // The business assembly supplies the view map and the service registrations, and it
            // supplies the certificate class unless a separate class assembly is named.
            Assembly businessAssembly = Assembly.Load(_cert.CertificateAssembly);
            var clientBusinessAssembly = string.IsNullOrEmpty(_cert.CertificateClassAssembly)
                                             ? null
                                             : Assembly.Load(_cert.CertificateClassAssembly);

            var rd = new ResourceDictionary { Source = new Uri("pack://application:,,,/" + _cert.CertificateAssembly + ";component/" + _cert.ViewMapPath) };
            AddWindowResources(rd);
            // Runs before the Resolve calls below, which look up types from this assembly.
            MiracalServiceLocator.Bootstrap.InstallFrom(businessAssembly);

            // isOriginalCertificate goes to LoadDsmDevice and isDefault adds the .IsDefault
            // registration name; both change only for a deserialized certificate.
            var isOriginalCertificate = true;
            var isDefault = false;
            if (doc == null)
            {
                _certificate =
                    MiracalServiceLocator.Bootstrap.Resolve((clientBusinessAssembly ?? businessAssembly).GetType(_cert.CertificateClass))
                        as PRIRONOR.Certificates.Common.Models.ICertificate;
            }
            else
            {
                // The dispatcher is used once to pick the factory for this assembly and is then
                // released back to the locator.
                var certificateDispatcher = MiracalServiceLocator.Bootstrap.Resolve<ICertificateFactoryDispatcher>();
                var certificateFactory = certificateDispatcher.GetCertificateFactory(businessAssembly);
                MiracalServiceLocator.Bootstrap.Release(certificateDispatcher);

                _certificate = certificateFactory.Deserialize(doc,
                    (clientBusinessAssembly ?? businessAssembly).GetType(_cert.CertificateClass));
                // A deserialized certificate is marked as resumed whatever the isResumed argument
                // says.
                _certificate.IsResumed = true;
                isOriginalCertificate = false;
                isDefault = true;
            }

            if (_certificate != null)
            {
                _certificate.InitializeData(isResumed);
                // A new certificate gets its name, codes and order number from the definition and
                // arguments; a resumed one keeps the values it already holds.
                if (!isResumed)
                {
                    _certificate.DefaultServiceProvider = DefaultServiceProvider;
                    _certificate.Name = _cert.Name;
                    _certificate.Code = _cert.Code;
                    _certificate.StartCode = certCode;
                    _certificate.ServiceOrderNumber = serviceOrderNumber;
                }

                _certificate.RegisterStartCode(certCode, isResumed);

                // The tool's own file version, read from this assembly's file on disk, is recorded
                // on the certificate.
                var serviceToolVersion = FileVersionInfo.GetVersionInfo(typeof (CertificateNavigation).Assembly.Location).FileVersion;
                _certificate.ServiceToolVersion = serviceToolVersion;
                _certificate.LoadDsmDevice(device, isOriginalCertificate);
                _certificate.RestoredFrom = doc;
                // Missing settings fall back to a new default Settings instance.
                _certificate.CertificateSettings = cert.Settings ?? new Settings();

                _certificate.InitializeCmc(cmcDataProvider);

                // Registered with its interfaces; a deserialized certificate gets its type's full
                // name plus ".IsDefault" as the name, and a new one gets no name.
                MiracalServiceLocator.Bootstrap.TryRegisterWithInterfaces(
                    _certificate,
                    true,
                    isDefault ? _certificate.GetType().FullName + ".IsDefault" : null);
            }

            // Screens starts empty; StartCertificate or ResumeCertificate fills it.
            Screens = new LinkedList<ScreenItem>();
        }

        /// <summary>
        /// Builds the view models on a pool thread while showing the first defined screen.
        /// OnNavigating waits on _initialized, so the first screen appears only after every entity
        /// exists; a failed build is thrown there instead, to the program's handling.
        /// </summary>
        public void StartCertificate()
        {
            // Reset so that OnNavigating waits for this new background build.
            _initialized = false;
            // First definition entry, at index 0; First throws if the definition holds no screens.
            var firstScreen = new ScreenItem(_cert.Screens.Items.First(), 0);
            // An exception thrown in InitializeScreens faults the task and _initialized then stays
            // false.
            _initializing = Task.Run(InitializeScreens);
            _initializing.ContinueWith(InitializeScreensCallback);
            // Blocks inside OnNavigating until the build finishes, then puts this screen at the
            // head of Screens because _currentScreen is still null.
            OnNavigating(null, firstScreen);
        }

        /// <summary>
        /// Restores a saved certificate synchronously: entities and Screens are built from the
        /// certificate's logged screens, then either the last node or the first node that can't be
        /// skipped is shown.
        /// </summary>
        public void ResumeCertificate()
        {
            _certificate.Resume();
            InitializeScreens();
            _initialized = true;

            if (_certificate.ShouldResumeAtEnd())
            {
                OnNavigating(Screens.Last);
            }
            else
            {
                // The loop stops at the first node whose entity asks to be shown or whose
                // definition isn't displayable for the mapped options; if no node matches,
                // startScreen is null and no screen becomes current.
                var startScreen = Screens.First;
                while (startScreen != null)
                {
                    if (startScreen.Value.Entity.ShouldDisplay() ||
                        !startScreen.Value.Screen.ShouldDisplay(_certificate.GetCurrentMappedOptions(), _certificate.OptionsPerformed))
                    {
                        break;
                    }

                    startScreen = startScreen.Next;
                }

                OnNavigating(startScreen);
            }

            // Runs after navigation and switches off editing on every listed screen except
            // Decision and Final types.
            if (_certificate.DisableScreensOnResume())
            {
                DisableEditing();
            }
        }

        private void InitializeScreensCallback(Task initialize)
        {
            // On a fault GetResult throws here, so the flag is not set; OnNavigating finds the
            // same fault through IsFaulted.
            initialize.GetAwaiter().GetResult();
            _initialized = true;
        }

        /// <summary>
        /// Loaded view-model assemblies by name, so that each name is loaded only once per
        /// navigation instance.
        /// </summary>
        private Dictionary<string, Assembly> _assemblies;
        private Assembly LoadAssembly(string assemblyName)
        {
            if (!_assemblies.ContainsKey(assemblyName))
                _assemblies.Add(assemblyName, Assembly.Load(assemblyName));

            return _assemblies[assemblyName];
        }

        private void InitializeScreens()
        {
            // Per-name counter that starts at 0; for example, definitions A, B, A get positions 0,
            // 0 and 1, so repeated screens are numbered separately.
            var screensCountDict =
                new Dictionary<string, int>(_cert.Screens.Items
                    .Select(x => x.Name)
                    .Distinct()
                    .ToDictionary(x => x, x => 0));
            foreach (var screen in _cert.Screens.Items)
            {
                ResetScreenEntity(screen, screensCountDict[screen.Name]);
                screensCountDict[screen.Name]++;
            }

            // Rebuilds the visited list from the certificate's log. The first entity in dictionary
            // order with the same name and either no Options string or an option list holding the
            // logged option is restored, validated and appended; log entries with no match are
            // skipped.
            foreach (var screen in _certificate.Screens)
            {
                var item =
                    _screenEntities.FirstOrDefault(
                                               x =>
                                               x.Key.Name.Equals(screen.Name) &&
                                               (string.IsNullOrEmpty(x.Key.Options) ||
                                                x.Key.GetOptions().Contains(screen.Option)));
                if (item.Key != null && item.Value != null)
                {
                    item.Value.Restore(screen.Option);

                    item.Value.Validate();
                    var screenItem =
                        new ScreenItem(item.Key, Array.IndexOf(_cert.Screens.Items, item.Key)) {Entity = item.Value};

                    Screens.AddLast(screenItem);
                }
            }
        }

        /// <summary>
        /// Builds a view model for one screen definition and stores it in _screenEntities,
        /// replacing any earlier one. A registered IScreenFactory is used first; otherwise the type
        /// is created by reflection.
        /// </summary>
        private void ResetScreenEntity(Screen screen, int? positionNumber = null, Assembly assembly = null)
        {
            assembly = assembly ?? LoadAssembly(screen.ViewModelAssembly);
            MiraCalBaseViewModel view = null;

            var screenFactory = MiracalServiceLocator.Bootstrap.TryResolve<IScreenFactory>();
            if (screenFactory != null)
            {
                view = screenFactory.CreateScreen(screen);
            }
            else
            {
                var viewModelType = assembly.GetType(screen.ViewModel);

                // Constructors are tried in this order: (certificate, name, order, options), then
                // (certificate, name, question type), then (certificate, name); the parameter
                // count then decides which screen values fill the argument array.
                var constructor =
                    viewModelType.GetConstructor(new[]
                        {_certificate.GetType(), typeof (string), typeof (int), typeof (IEnumerable<Options>)}) ??
                    viewModelType.GetConstructor(new[] {_certificate.GetType(), typeof (string), typeof (string)}) ??
                    viewModelType.GetConstructor(new[] {_certificate.GetType(), typeof (string)});
                var constructorParameters = constructor.GetParameters();
                var parameters = new object[constructorParameters.Length];
                parameters[0] = _certificate;
                if (constructorParameters.Length == 2)
                {
                    parameters[1] = screen.Name;
                }
                else if (constructorParameters.Length == 3)
                {
                    parameters[1] = screen.Name;
                    parameters[2] = screen.QuestionType;
                }
                else if (constructorParameters.Length == 4)
                {
                    parameters[1] = screen.Name;
                    // A screen without an Order gets 0.
                    parameters[2] = screen.Order ?? 0;
                    parameters[3] = screen.GetOptions();
                }

                // The type name is matched without regard to case; a result that isn't a
                // MiraCalBaseViewModel becomes null.
                view = assembly.CreateInstance(screen.ViewModel,
                    true,
                    BindingFlags.Default,
                    null,
                    parameters,
                    CultureInfo.CurrentCulture,
                    null) as MiraCalBaseViewModel;
            }

            // With no view model, nothing is stored and any earlier entity for this screen stays
            // in place.
            if (view == null) return;

            view.ScreenId = screen.GetHashCode();
            view.ScreenOrder = screen.Order;
            // Without a position number, the view model keeps the Position it already has.
            view.Position = positionNumber ?? view.Position;
            view.AvailableForOptions.AddRange(screen.GetOptions());

            // Keyed by the definition object, so a rebuild changes the entity that later lookups
            // for that definition return.
            if (!_screenEntities.ContainsKey(screen))
                _screenEntities.Add(screen, view);
            else
                _screenEntities[screen] = view;
        }

        /// <summary>
        /// Makes a screen current. With newScreen, a fresh node is inserted into Screens at its
        /// definition position, gets its entity and restarts the timer; with only existing, that
        /// node becomes current; with both null, the current screen is entered again. The current
        /// entity then refreshes its translations, becomes the context and raises its entering
        /// event.
        /// </summary>
        private void OnNavigating(LinkedListNode<ScreenItem> existing = null, ScreenItem newScreen = null)
        {
            // Blocks the calling thread, polling every 300 ms until the background
            // InitializeScreens has finished; its exception, if it failed, is rethrown here.
            while (!_initialized)
            {
                if (_initializing.IsFaulted)
                    _initializing.GetAwaiter().GetResult();
                System.Threading.Thread.Sleep(300);
            }

            if (newScreen != null)
            {
                // The insertion point defaults to the current node, so a screen with the next
                // index goes right after it.
                var nextScreenToDisplay = _currentScreen;
                if (_currentScreen != null)
                {
                    // On a jump, for example from current index 2 to new index 5, the walk finds
                    // the last node with an index below 5, which keeps the list ordered by index.
                    if (newScreen.Index > _currentScreen.Value.Index + 1)
                    {
                        nextScreenToDisplay = GetOneScreenBefore(nextScreenToDisplay, newScreen.Index);
                    }

                    _currentScreen = Screens.AddAfter(nextScreenToDisplay, newScreen);
                }
                else
                {
                    // A screen goes in at the head only when nothing is current yet.
                    _currentScreen = Screens.AddFirst(newScreen);
                }
                // The entity is read from the dictionary at this point, so a rebuilt entity is
                // picked up; a definition with no entry throws KeyNotFoundException.
                _currentScreen.Value.Entity = _screenEntities[_currentScreen.Value.Screen];
                _currentScreen.Value.Entity.InitializeViewModel();
                // Time is measured from insertion; moving back to an existing node doesn't restart
                // it.
                _screenStart = DateTime.Now;
            }
            else if (existing != null)
            {
                _currentScreen = existing;
            }

            if (_currentScreen != null && _currentScreen.Value.Entity != null)
            {
                _currentScreen.Value.Entity.UpdateTranslations(true);

                UpdateCurrentContext(_currentScreen.Value.Entity);
                _currentScreen.Value.Entity.RaiseOnEntering();
            }
        }

        /// <summary>
        /// Finds the last node whose Index is below index. From a smaller index it moves forward
        /// while the next node is still smaller; otherwise it moves back and stops at the head. For
        /// example, with indices 0, 2, 4 and index 3, starting at 4 it steps back to 2 and returns
        /// it; when every index is at or above the target, the head is returned.
        /// </summary>
        private LinkedListNode<ScreenItem> GetOneScreenBefore(LinkedListNode<ScreenItem> screen, int index)
        {
            if (screen.Value.Index < index)
            {
                if (screen.Next != null && screen.Next.Value.Index < index)
                {
                    return GetOneScreenBefore(screen.Next, index);
                }

                return screen;
            }

            if (screen.Previous == null)
            {
                return screen;
            }

            return GetOneScreenBefore(screen.Previous, index);
        }

        /// <summary>
        /// Logs time spent on a popup: the first log entry with that name, ignoring case, adds the
        /// time to its total; otherwise a new entry with Options.None is added.
        /// </summary>
        public void SaveCurrentPopup(string popupName, TimeSpan timeSpentSpan)
        {
            var currentScreenInLogs = _certificate.Screens
                .FirstOrDefault(x => x.Name.Equals(popupName, StringComparison.InvariantCultureIgnoreCase));
            if(currentScreenInLogs == null)
            {
                _certificate.Screens.Add(new PRIRONOR.Certificates.Common.Models.Screen
                {
                    Name = popupName,
                    TimeSpentSpan = timeSpentSpan,
                    Option = Options.None
                });
            }
            else
            {
                currentScreenInLogs.TimeSpentSpan += timeSpentSpan;
            }
        }

        /// <summary>
        /// Casts the certificate to its generic interface, which throws if it doesn't implement it,
        /// and blocks until IArmService has queued the document file with the certificate's
        /// identifiers.
        /// </summary>
        public void StoreCurrentScreenInQueue(string filePath, bool complete, bool cancelled)
        {
            var certificate = (ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>)_certificate;
            var armService = MiracalServiceLocator.Bootstrap.Resolve<IArmService>();
            armService.SaveServiceDocumentQueueWithAlternateIdAsync(certificate.CertificateId, filePath, complete, cancelled,
                certificate.DocumentTypeCode, ServiceTools.NorreRo, certificate.Device.StoredDevice.Id,
                certificate.AlternateId, certificate.DefaultServiceProvider).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Writes the current screen into the certificate's log, keyed by name (ignoring case) plus
        /// the entity's stored option; nothing happens when no screen is current.
        /// </summary>
        public void SaveCurrentScreen(ScreenValues? screenValue)
        {
            if (_currentScreen != null)
            {
                // An existing log entry takes the new value only when a value is given and the
                // entity reports changes.
                if (screenValue.HasValue && _currentScreen.Value.Entity.ValuesChanged)
                {
                    var currentScreenInLogs = _certificate.Screens
                        .FirstOrDefault(
                            x =>
                                x.Name.Equals(_currentScreen.Value.Screen.Name,
                                    StringComparison.InvariantCultureIgnoreCase) &&
                                x.Option == _currentScreen.Value.Entity.StoredOption);
                    if (currentScreenInLogs != null)
                    {
                        currentScreenInLogs.ScreenValue = screenValue;
                    }
                }

                // A first save adds the entry with the time spent: now minus the screen start,
                // minus popup time. For example, 90 s on the screen with a 20 s popup logs 70 s.
                // Only this first save marks the entity completed.
                if (!_certificate.Screens.Any(x => x.Name.Equals(_currentScreen.Value.Screen.Name, StringComparison.InvariantCultureIgnoreCase) &&
                     x.Option == _currentScreen.Value.Entity.StoredOption))
                {
                    _certificate.Screens.Add(new PRIRONOR.Certificates.Common.Models.Screen
                    {
                        Name = _currentScreen.Value.Screen.Name,
                        TimeSpentSpan = DateTime.Now - _screenStart - _currentScreen.Value.Entity.PopupDurationTime,
                        Option = _currentScreen.Value.Entity.StoredOption ?? Options.None,
                        ScreenValue = screenValue
                    });

                    _currentScreen.Value.Entity.IsCompleted = true;
                }

                // A change on a screen whose definition resets tests, or an entity that forces it,
                // clears what follows: the certificate resets unless the entity opts out, then
                // later screens are either restored from the worksheet or dropped.
                if ((_currentScreen.Value.Screen.ChangeResetsTests && _currentScreen.Value.Entity.ValuesChanged)
                    || _currentScreen.Value.Entity.ForceFollowingScreensClear)
                {
                    if (!_currentScreen.Value.Entity.IgnoreCertificateReset)
                    {
                        _certificate.ResetAfterConfigurationChange();
                    }

                    _currentScreen.Value.Entity.FollowingScreensCleared();

                    if (_certificate.RestoreTestFromWorksheet)
                    {
                        RestoreTests();
                    }
                    else
                    {
                        ResetNextScreens();
                    }
                }
            }
        }

        private void RestoreTests()
        {
            // Removes each later node whose screen matches a test returned by RestoreCertificate
            // (same name, ignoring case, and displayable for that test's option) and rebuilds its
            // entity. Stepping back to the previous node before removal lets the loop's Next step
            // continue from the right place.
            var restoredTests = _certificate.RestoreCertificate();
            var screenNode = _currentScreen;
            while ((screenNode = screenNode.Next) != null)
            {
                if (restoredTests.Any(
                    r =>
                        r.Name.Equals(screenNode.Value.Screen.Name, StringComparison.InvariantCultureIgnoreCase) &&
                        screenNode.Value.Screen.ShouldDisplay(new[] {r.Option}, _certificate.OptionsPerformed)))
                {
                    var previous = screenNode.Previous;
                    ResetScreenEntity(screenNode.Value.Screen);
                    Screens.Remove(screenNode);
                    screenNode = previous;
                }
            }
        }

        private void ResetNextScreens()
        {
            // The start is just after the current screen's log entry; with no such entry FindIndex
            // gives -1, so the start is 0 and the whole log is cleared.
            var currentScreenIndex =
                _certificate.Screens.FindIndex(
                    x =>
                        x.Name.Equals(_currentScreen.Value.Screen.Name,
                            StringComparison.InvariantCultureIgnoreCase) &&
                        x.Option == _currentScreen.Value.Entity.StoredOption) + 1;

            ResetTest(currentScreenIndex);
        }

        /// <summary>
        /// Drops log entries from the given index on, then removes every node after the current
        /// one, first clearing each entity's certificate components and rebuilding its view model,
        /// and finally re-creates entities from the current screen's log entry onward.
        /// </summary>
        private void ResetTest(int currentScreenIndex, bool eraseScreens = true)
        {
            // An index at or past the end leaves the log unchanged.
            if (currentScreenIndex < _certificate.Screens.Count)
            {
                _certificate.Screens.RemoveRange(currentScreenIndex,
                    _certificate.Screens.Count - currentScreenIndex);
            }

            while (_currentScreen.Next != null)
            {
                _currentScreen.Next.Value.Entity.ClearCertificateComponents();
                ResetScreenEntity(_currentScreen.Next.Value.Screen);
                Screens.Remove(_currentScreen.Next);
            }

            ReCreateEntities(currentScreenIndex - 1);
        }

        /// <summary>
        /// Starts from the log entry at the given index. Walking _screenEntities in enumeration
        /// order, entities before the first definition matching that entry (by name and option) are
        /// saved without navigation and kept; from the match on, same-name entities are saved and
        /// every definition is queued for rebuild.
        /// </summary>
        private void ReCreateEntities(int currentScreenIndex)
        {
            var originalScreen = _certificate.Screens[currentScreenIndex];

            var entriesProcessed = false;
            var toRemove = new List<Screen>();
            foreach (var keyValuePair in _screenEntities)
            {
                if (entriesProcessed ||
                    (keyValuePair.Key.Name.Equals(originalScreen.Name) &&
                     (string.IsNullOrEmpty(keyValuePair.Key.Options) ||
                      keyValuePair.Key.GetOptions().Contains(originalScreen.Option))))
                {
                    entriesProcessed = true;
                    if (keyValuePair.Key.Name.Equals(originalScreen.Name))
                    {
                        keyValuePair.Value.SaveWithoutNavigation();
                    }
                }
                else
                {
                    keyValuePair.Value.SaveWithoutNavigation();
                    continue;
                }

                toRemove.Add(keyValuePair.Key);
            }

            // The first queued definition is the matching current one, so it is dropped from the
            // rebuild and keeps its entity.
            toRemove.RemoveAt(0);

            // Position counters restart at 0 for this partial rebuild, so repeated names are
            // numbered from the start screen onward.
            var screensCountDict =
                new Dictionary<string, int>(_cert.Screens.Items
                    .Select(x => x.Name)
                    .Distinct()
                    .ToDictionary(x => x, x => 0));
            foreach (var screen in toRemove)
            {
                ResetScreenEntity(screen, screensCountDict[screen.Name]);
                screensCountDict[screen.Name]++;
            }
        }

        /// <summary>
        /// When a change on the current screen would reset tests, confirmation is requested with
        /// the VerifySaveReset text; result becomes true only if the confirm callback runs before
        /// RaiseVerifyChange returns. Otherwise saving is allowed.
        /// </summary>
        public bool VerifySave()
        {
            var result = false;
            if (_currentScreen.Value.Screen.ChangeResetsTests && _currentScreen.Value.Entity.ValuesChanged)
                ScreenEventManager.RaiseVerifyChange(_currentScreen.Value.Entity.Translations["VerifySaveReset"],
                    () => { result = true; }, null);
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns (node, null) to move to a later node already in Screens, (null, item) for a
        /// screen to insert, or null when nothing follows. For each later node it first looks for
        /// displayable definitions between the current screen and that node; otherwise it takes the
        /// node itself when both its entity and its definition allow display.
        /// </summary>
        private Tuple<LinkedListNode<ScreenItem>, ScreenItem> NextScreen()
        {
            var currentScreen = _currentScreen;
            while ((currentScreen = currentScreen.Next) != null)
            {
                var shouldInitialize = ShouldInitializeNewScreen(_currentScreen.Value, currentScreen.Value);
                if (shouldInitialize.Item1)
                {
                    if (shouldInitialize.Item2 == null)
                    {
                        break;
                    }

                    return new Tuple<LinkedListNode<ScreenItem>, ScreenItem>(null, shouldInitialize.Item2);
                }

                if (currentScreen.Value.Entity.ShouldDisplay() && currentScreen.Value.Screen.ShouldDisplay(_certificate.GetCurrentMappedOptions(), _certificate.OptionsPerformed))
                {
                    return new Tuple<LinkedListNode<ScreenItem>, ScreenItem>(currentScreen, null);
                }
            }

            // When no later node qualifies, the definitions after the current index are searched
            // for a displayable one to insert.
            var screen = GetNextScreenToDisplay(_currentScreen.Value.Index + 1);

            return screen != null ? new Tuple<LinkedListNode<ScreenItem>, ScreenItem>(null, screen) : null;
        }

        /// <summary>
        /// If there are new screens that should be displayed after (based on) the current screen,
        /// we create them and return true, the one to be shown and positioned in the next list spot indicator (conjunto);
        /// If not we return false telling the caller to keep loading next screen.
        /// </summary>
        /// <param name="currentScreen"></param>
        /// <param name="nextInitialized"></param>
        /// <returns>True if current screen is based on a next one, false otherwise.</returns>
        private Tuple<bool, ScreenItem> ShouldInitializeNewScreen(ScreenItem currentScreen, ScreenItem nextInitialized)
        {
            ScreenItem screen;
            var nextIndex = currentScreen.Index + 1;
            // With no following node, the first displayable definition after the current index is
            // returned.
            if (nextInitialized == null)
            {
                // Initialize a new screen after the current screen if any
                screen = GetNextScreenToDisplay(nextIndex);
                return new Tuple<bool, ScreenItem>(screen != null, screen);
            }

            // Nothing to initialize, it's the next one in the list and out of the original definition order, just continue
            if (nextIndex == nextInitialized.Index || nextIndex >= _cert.Screens.Items.Count())
            {
                // For example, current index 3 and next node index 4 leave no gap, and a current
                // screen at the last definition has nothing after it.
                return new Tuple<bool, ScreenItem>(false, null);
            }

            // We need to load one or more screens, look for something to load. Grab Certificate screen by index (nextIndex)
            Screen certScreen = _cert.Screens.Items[nextIndex];

            // load the screen right after the current one or none if there's nothing new
            screen = GetNextScreenToDisplay(nextIndex, nextInitialized.Index);
            // Only definitions strictly between the two are searched; for current 3 and next node
            // 7, that is indices 4 to 6.
            return new Tuple<bool, ScreenItem>(screen != null, screen);
        }

        /// <summary>
        /// Scans definitions from lowerBound up to, but not including, upperBound (all of them by
        /// default) and returns the first whose entity and definition both allow display, paired
        /// with its array index.
        /// </summary>
        private ScreenItem GetNextScreenToDisplay(int lowerBound, int? upperBound = null)
        {
            upperBound = upperBound ?? _cert.Screens.Items.Count();

            for (var i = lowerBound; i < upperBound; i++)
            {
                var scr = _cert.Screens.Items[i];
                if (_screenEntities[scr].ShouldDisplay() && scr.ShouldDisplay(_certificate.GetCurrentMappedOptions(), _certificate.OptionsPerformed))
                {
                    return new ScreenItem(scr, i);                    
                }
            }

            return null;
        }

        /// <summary>
        /// Nearest earlier node in Screens whose entity and definition allow display; unlike
        /// NextScreen, it never inserts screens.
        /// </summary>
        private LinkedListNode<ScreenItem> PreviousScreen()
        {
            var currentScreen = _currentScreen;
            while ((currentScreen = currentScreen.Previous) != null)
            {                
                if (currentScreen.Value.Entity.ShouldDisplay() && currentScreen.Value.Screen.ShouldDisplay(_certificate.GetCurrentMappedOptions(), _certificate.OptionsPerformed))
                {
                    return currentScreen;
                }
            }

            return null;
        }

        /// <summary>
        /// Runs the full NextScreen search, display checks included, without navigating.
        /// </summary>
        public bool CanMoveNext()
        {
            return NextScreen() != null;
        }

        public bool CanMovePrevious()
        {
            return PreviousScreen() != null;
        }

        public void MoveNext()
        {
            var newScreen = NextScreen();
            if (newScreen == null)
                return;

            // Item1 moves to an existing node; Item2 inserts a new screen.
            OnNavigating(newScreen.Item1, newScreen.Item2);
        }

        public void MovePrevious()
        {
            var newScreen = PreviousScreen();
            if (newScreen == null)
                return;

            OnNavigating(newScreen);
        }

        /// <summary>
        /// Applies only to screens already in Screens; entities added later keep their own setting.
        /// </summary>
        public void DisableEditing()
        {
            foreach (var screen in Screens)
            {
                if (screen.Screen.Type != ScreenType.Decision && screen.Screen.Type != ScreenType.Final)
                    screen.Entity.IsEditingEnabled = false;
            }
        }

        public void DisableEditingOf(params Type[] entityTypes)
        {
            if (entityTypes == null) return;

            foreach (var screen in Screens)
            {
                // Matches exact runtime types, so subclasses of a listed type stay editable.
                if (entityTypes.Contains(screen.Entity.GetType()))
                {
                    screen.Entity.IsEditingEnabled = false;
                }
            }
        }

        public bool IsFinalScreenType(string screenName)
        {
            // The name comparison is case-sensitive; an unknown name gives null and so returns
            // false.
            var screenType = _cert.Screens.Items.FirstOrDefault(s => s.Name.Equals(screenName))?.Type;

            return screenType == ScreenType.Final;
        }

        /// <summary>
        /// Pairs a screen definition with its view model and its position in the definition array;
        /// Index keeps the nodes of Screens in order.
        /// </summary>
        protected class ScreenItem
        {
            public ScreenItem(Screen screen, int index)
            {
                Screen = screen;
                Index = index;
            }

            public Screen Screen { get; set; }
            public MiraCalBaseViewModel Entity { get; set; }
            public int Index { get; set; }
        }
    }
}
