/*
 * Provides the base for certificate screens, covering moving between screens, saving, validity,
 * translations and closing or cancelling a certificate. Initialize wires the events. MoveNext and
 * MovePrevious run through SaveAndContinue, which saves only an editable, valid screen, then
 * raises the moving event, stores the screen, signals leave and navigates. If a save check
 * refuses, the screen restores itself from its stored option instead. The generic subclass binds a
 * certificate, writes it as XML under the local app-data report folder and queues that file when
 * completing, suspending or cancelling. The DCSR subclass adds only an abstract report.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Castle.Core.Logging;
using ISFS.WPF.Core.ViewModels;
using CommonServiceLocator;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Utils;

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels
{
    #region MiraCalBaseViewModel
    /// <summary>
    /// Subclasses supply change detection, closing, cancelling and user acceptance, while this
    /// class drives the move between screens.
    /// </summary>
    [Serializable]
    public abstract class MiraCalBaseViewModel : BaseValidatingViewModel
    {
        #region events

        /// <summary>
        /// Initialize subscribes empty handlers to these events so they can be invoked directly.
        /// </summary>
        public event VoidDelegate OnMovingNext;
        public event VoidDelegate OnMovingPrevious;
        public event VoidDelegate OnEntering;
        public event VoidDelegate OnLeaving;

        /// <summary>
        /// The backing delegate field is kept out of serialization, like _lastFocus.
        /// </summary>
        [field: NonSerialized]
        public event KeyboardFocusChangedEventHandler OnKeyboardFocusChanged;

        /// <summary>
        /// Raised from OnIsValidUpdated each time the base class signals IsValidUpdated.
        /// </summary>
        public event VoidDelegate IsValidChanged;
        #endregion

        public delegate void VoidDelegate();
        #region fields

        private ILogger _logger;

        private bool _previousIsValid = false;
        private bool _isEditingEnabled;
        private bool _isModal;
        [NonSerialized]
        private IInputElement _lastFocus;
        private bool isBusy;
        private NorreRo.Core.Common.IKeyboard _keybaord;

        #endregion

        #region constants

        /// <summary>
        /// These are custom numeric formats with at least one integer digit and up to sixteen
        /// decimals. The first always shows one decimal, and the second shows none when the value
        /// has no fraction. The percentage format multiplies by 100 and shows at most two decimals.
        /// </summary>
        public const string DefaultValueStringComponentFormat = "###############0.0###############";
        public const string DoubleStringComponentFormat = "###############0.################";
        public const string PercentageValueStringFormat = "##0.##%";

        #endregion

        #region public properties
        /// <summary>
        /// Reads and writes the base held in the shared Extensions class, so a change affects
        /// NumberFormat0 to NumberFormat4 and every other user of that setting. Each of those
        /// properties appends its precision digit to this base.
        /// </summary>
        public static string NumberFormatBase
        {
            get { return PRIRONOR.Certificates.Common.Utils.Extensions.NumberFormatBase; }
            set { PRIRONOR.Certificates.Common.Utils.Extensions.NumberFormatBase = value; }
        }

        /// <summary>
        /// "P" is the standard percent specifier, so PercentageFormat2 yields "P2", a percentage
        /// with two decimals.
        /// </summary>
        private static string _perfentageFormatBase = "P";
        public static string PercentageFormat2 => _perfentageFormatBase + "2";

        public static string NumberFormat0 => NumberFormatBase + "0";
        public static string NumberFormat1 => NumberFormatBase + "1";
        public static string NumberFormat2 => NumberFormatBase + "2";
        public static string NumberFormat3 => NumberFormatBase + "3";
        public static string NumberFormat4 => NumberFormatBase + "4";

        /// <summary>
        /// Static and shared by all screens. When it is set, CanClose and OnCancelCertificate in
        /// the generic subclass skip confirmation and saving.
        /// </summary>
        public static bool ErrorHasOccurred { get; set; }

        public string ScreenName { get; protected set; }

        public int ScreenId { get; set; }

        public int? ScreenOrder { get; set; }

        public ScreenValues? ScreenValue { get; set; }

        /// <summary>
        /// Set from explicit arguments or from the Current instances, depending on which
        /// constructor runs.
        /// </summary>
        public PRIRONOR.Certificates.Common.IoC.IProxy ProxyAccess { get; private set; }

        protected ICertificateNavigation Navigation { get; private set; }

        public ILanguageInstance Language { get; set; }

        /// <summary>
        /// Resolved from the service locator on first use and then cached. Logger works the same
        /// way.
        /// </summary>
        protected NorreRo.Core.Common.IKeyboard Keyboard => _keybaord ?? (_keybaord = ServiceLocator.Current.GetInstance<NorreRo.Core.Common.IKeyboard>());

        protected ILogger Logger => _logger ?? (_logger = ServiceLocator.Current.GetInstance<ILogger>());
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }
        #endregion

        #region public virtual properties
        /// <summary>
        /// The option the screen was last restored with. When a save is refused, SaveAndContinue
        /// restores with this value, or with the default Options value if none is set. The generic
        /// subclass fills it from the certificate when it is null.
        /// </summary>
        public virtual Options? StoredOption { get; set; }

        public virtual TranslationDictionary Translations { get; set; }

        /// <summary>
        /// Static, so it holds the translations of whichever screen last entered or updated them.
        /// </summary>
        private static ObservableDictionary<string, string> _staticTranslations  = new ObservableDictionary<string, string>();
        public static ObservableDictionary<string, string> StaticTranslations
        {
            get { return _staticTranslations; }
            set { _staticTranslations = value; }
        }

        #endregion

        #region public virtual abstract methods

        /// <summary>
        /// Called at the start of SaveAndContinue to set ValuesChanged before anything is saved.
        /// </summary>
        protected abstract bool HaveChangesBeenMade();

        public abstract string TranslationName { get; }

        public abstract bool CanClose();

        public abstract void CancelCertificate(object obj);

        protected abstract void OnCancelCertificate();

        /// <summary>
        /// A false result stops ActualMoveNext before any other check, and it also blocks
        /// SaveAndClose in the generic subclass.
        /// </summary>
        public abstract bool GetUserAcceptance();

        #endregion

        #region constructors

        /// <summary>
        /// Every constructor chains here first, so AvailableForOptions starts as an empty list.
        /// </summary>
        protected MiraCalBaseViewModel()
        {
            AvailableForOptions = new List<Options>();
        }

        /// <summary>
        /// Takes the services as arguments. The string-only constructor uses the Current instances
        /// instead.
        /// </summary>
        protected MiraCalBaseViewModel(PRIRONOR.Certificates.Common.IoC.IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName)
            : this()
        {
            ProxyAccess = proxy;
            Navigation = navigation;
            Language = language;
            Initialize(screenName);
        }

        protected MiraCalBaseViewModel(string screenName) : this()
        {
            ProxyAccess = Proxy.Current;
            Navigation = CertificateNavigation.Current;
            Language = LanguageInstance.Current;
            Initialize(screenName);
        }
        #endregion

        /// <summary>
        /// Subscribes empty handlers first so the events can be raised without null checks.
        /// OnEntering handlers run in subscription order, so StaticTranslations is set before
        /// ScreenEventManager is told the screen was entered. Leaving clears ValuesChanged, and
        /// editing starts enabled.
        /// </summary>
        private void Initialize(string screenName)
        {
            ScreenName = screenName;
            Translations = new TranslationDictionary();
            OnMovingNext += () => { };
            OnMovingPrevious += () => { };
            OnKeyboardFocusChanged += (s, e) => { };
            OnEntering += () =>
            {
                // Set the static translations
                StaticTranslations = Translations;
            }; 
            OnEntering += ScreenEventManager.RaiseScreenEnter;
            OnLeaving += () =>
            {
                ValuesChanged = false;
            };
            IsValidChanged += () => { };
            // Builds a new collection from the available languages rather than binding to the
            // source sequence.
            Languages = new ObservableCollection<TranslationLanguage>(Language.AvailableLanguages);
            IsValidUpdated += OnIsValidUpdated;

            IsEditingEnabled = true;
        }

        /// <summary>
        /// Forwards the base's IsValidUpdated as IsValidChanged, then records the current validity.
        /// </summary>
        public void OnIsValidUpdated(object sender, EventArgs eventArgs)
        {
            IsValidChanged();
            _previousIsValid = IsValid;
        }

        #region public properties

        #region localization 
        public event EventHandler TranslationsUpdatedHandler;
        public ObservableCollection<TranslationLanguage> Languages { get; set; }
        #endregion

        public bool Initialized { get; set; }

        public bool IsCompleted { get; set; }

        /// <summary>
        /// Set from HaveChangesBeenMade when moving between screens, and cleared on leave or when a
        /// save is refused.
        /// </summary>
        public bool ValuesChanged { get; set; }

        /// <summary>
        /// Set after a save-and-close or a suspend. Once set, CanClose allows closing and
        /// OnCancelCertificate skips saving.
        /// </summary>
        public bool IsClosingSafely { get; set; }

        public int? Position { get; set; }

        public List<Options> AvailableForOptions { get; set; }
        #endregion

        #region public virtual properties

        public virtual bool IsEditingEnabled
        {
            get { return _isEditingEnabled; }
            set
            {
                _isEditingEnabled = value;
                RaisePropertyChanged(() => IsEditingEnabled);
            }
        }

        public bool IsModal
        {
            get { return _isModal; }
            set
            {
                _isModal = value;
                RaisePropertyChanged(() => IsModal);
            }
        }

        public TimeSpan PopupDurationTime { get; set; }
        #endregion

        #region public methods
        /// <summary>
        /// IsModal is true only while the RaiseShowPopup call runs.
        /// </summary>
        public void ShowPopup(PopupBaseViewModel popupModel)
        {
            IsModal = true;
            ScreenEventManager.RaiseShowPopup(popupModel);
            IsModal = false;
        }

        /// <summary>
        /// Clears keyboard focus first. Unlike moving next, it asks for no user acceptance and does
        /// not require a valid screen, although SaveAndContinue still saves only a valid one.
        /// </summary>
        public virtual void MovePrevious(object obj)
        {
            RemoveLastFocus();
            if (CanMovePrevious(obj))
            {
                SaveAndContinue(
                    () => { OnMovingPrevious(); }, 
                    () =>
                    {
                        Navigation.MovePrevious();
                    }, NavigationDirection.Previous);
            }
        }

        /// <summary>
        /// A screen with editing disabled counts as valid whatever its errors. SaveAndContinue
        /// still skips its save, because that step also requires IsEditingEnabled.
        /// </summary>
        public override bool IsValid => base.IsValid || !IsEditingEnabled;

        public virtual bool IsFinalViewModel => false;

        public virtual bool CanMovePrevious(object obj)
        {
            return Navigation != null && Navigation.CanMovePrevious();
        }

        /// <summary>
        /// Only the last screen of the flow, marked by overriding IsFinalViewModel, can save and
        /// close, and only when it is valid.
        /// </summary>
        public virtual bool CanSaveAndClose(object obj)
        {
            return IsValid && IsFinalViewModel;
        }

        /// <summary>
        /// These flags are set only through the three methods below. ClearFollowingScreens requests
        /// clearing with a certificate reset, ClearFollowingScreensWithoutCertificateReset requests
        /// clearing without one, and FollowingScreensCleared resets both.
        /// </summary>
        public bool ForceFollowingScreensClear { get; private set; }
        public bool IgnoreCertificateReset { get; private set; }

        /// <summary>
        /// Hooks around Restore in the refused branch of SaveAndContinue. The generic subclass uses
        /// them to keep PreviousCopy, which InitializeViewModel sets to null.
        /// </summary>
        protected virtual void StorePreviousCopy()
        {
        }
        protected virtual void RestorePreviousCopy()
        {
        }

        public void ClearFollowingScreens()
        {
            ForceFollowingScreensClear = true;
            IgnoreCertificateReset = false;
        }

        public void FollowingScreensCleared()
        {
            ForceFollowingScreensClear = false;
            IgnoreCertificateReset = false;
        }

        public void ClearFollowingScreensWithoutCertificateReset()
        {
            ForceFollowingScreensClear = true;
            IgnoreCertificateReset = true;
        }

        /// <summary>
        /// Order matters here: focus is cleared, then user acceptance is asked, then CanMoveNext
        /// requires navigation to allow the move and the screen to be valid.
        /// </summary>
        protected virtual void ActualMoveNext(object obj)
        {
            RemoveLastFocus();
            if (GetUserAcceptance() == false)
                return;
            if (CanMoveNext(obj))
            {
                SaveAndContinue(
                    () => { OnMovingNext(); }, 
                    () =>
                    {
                        Navigation.MoveNext();
                    }, NavigationDirection.Next);
            }
        }
        /// <summary>
        /// MoveRight also arrives here, passing a null argument.
        /// </summary>
        public virtual void MoveNext(object obj)
        {
            ActualMoveNext(obj);
        }

        /// <summary>
        /// A screen-level check run after Navigation.VerifySave. Returning false sends
        /// SaveAndContinue into the restore branch instead of moving.
        /// </summary>
        protected virtual bool VerifySave()
        {
            return true;
        }
        private void SaveAndContinue(Action onMovingAction, Action moveAction, NavigationDirection direction)
        {
            // The direction is recorded first, so it already reflects this move during Save and
            // the moving event.
            NavigationDirection = direction;
            bool saveSpecificationSuccess = false;
            // Evaluated before Save, so the change check compares against PreviousCopy before
            // anything is saved.
            ValuesChanged = HaveChangesBeenMade();

            if (Navigation.VerifySave() && VerifySave())
            {
                // For example, moving back from an invalid screen skips both Save and
                // SaveCurrentScreen but still navigates.
                if (IsEditingEnabled && IsValid)
                {
                    Save();
                    saveSpecificationSuccess = true;
                }
                // need to do this here to be in sync with the certificate model
                onMovingAction();

                if (saveSpecificationSuccess)
                {
                    // only store specification if "Next" is pressed or "Accept" on e.g. title screen
                    Navigation.SaveCurrentScreen(ScreenValue);
                }

                // Leave is signalled before moveAction runs. OnLeaving then clears ValuesChanged
                // after moveAction returns.
                ScreenEventManager.RaiseScreenLeave();
                moveAction();
                OnLeaving();
            }
            else
            {
                // When either check refuses, the screen stays where it is. Restore reinitializes
                // it from the stored option, PreviousCopy is kept across that reset, and
                // ValuesChanged is cleared.
                StorePreviousCopy();
                // refresh local settings of tolerances and limitations etc, if screen is dependant on them
                Restore(StoredOption.GetValueOrDefault());
                RestorePreviousCopy();
                ValuesChanged = false;
            }
        }

        private void RemoveLastFocus()
        {
            Keyboard.ClearFocus();
        }

        /// <summary>
        /// Marks the screen completed, remembers the option and reinitializes. The generic override
        /// of InitializeViewModel clears messages and PreviousCopy and reloads translations.
        /// </summary>
        public virtual void Restore(Options option)
        {
            IsCompleted = true;
            StoredOption = option;

            // Initialize this viewmodel
            InitializeViewModel();
        }

        /// <summary>
        /// Saves and raises OnMovingNext without navigating or checking validity. The generic
        /// override adds those checks, the queue write and the close.
        /// </summary>
        public virtual void SaveAndClose(object obj)
        {
            NavigationDirection = NavigationDirection.Next;

            Save();

            OnMovingNext();
        }

        public void SaveWithoutNavigation()
        {
            Save();
        }
        public virtual bool CanMoveRight()
        {
            return CanMoveNext(null);
        }

        public virtual void MoveRight()
        {
            MoveNext(null);
        }
        /// <summary>
        /// Moving forward needs a navigation object that allows it and a valid screen; an
        /// editing-disabled screen counts as valid.
        /// </summary>
        public virtual bool CanMoveNext(object obj)
        {
            return Navigation != null && Navigation.CanMoveNext() && IsValid;
        }

        /// <summary>
        /// Raises OnEntering, which sets StaticTranslations and then notifies ScreenEventManager
        /// that the screen was entered.
        /// </summary>
        public void RaiseOnEntering()
        {
            OnEntering();
        }

        public virtual void InitializeViewModel()
        {
            Initialized = true;
        }

        public virtual bool ShouldDisplay()
        {
            return true;
        }

        public virtual void ClearCertificateComponents()
        {
        }

        #endregion

        #region public properties for binding

        /// <summary>
        /// Setting a value changes the language on the shared language instance and reloads this
        /// screen's translations in that language.
        /// </summary>
        public TranslationLanguage SelectedLanguage
        {
            get { return Language.CurrentLanguage; }
            set
            {
                Language.CurrentLanguage = value;
                UpdateTranslations();
            }
        }

        #endregion

        #region public binding Methods

        /// <summary>
        /// Remembers the newly focused element and passes the event on to any subscribers.
        /// </summary>
        public void KeyboardFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
        {
            _lastFocus = e.NewFocus;
            OnKeyboardFocusChanged(sender, e);
        }

        public void Close()
        {
            OnCancelCertificate();
        }

        public virtual bool CanCancelCertificate(object obj)
        {
            return true;
        }

        #endregion

        #region translation methods
        /// <summary>
        /// The lookup code is the selected language code in upper case. On the initial load with
        /// English selected, the constant "ENU" is used, which gives the same code. For example,
        /// "deu" loads "DEU" and "enu" loads "ENU".
        /// </summary>
        public virtual void UpdateTranslations(bool initialLoad = false)
        {
            var locString = "enu".ToUpperInvariant();
            if (!initialLoad || !SelectedLanguage.Code.Equals("enu", StringComparison.InvariantCultureIgnoreCase))
                locString = SelectedLanguage.Code.ToUpperInvariant();
            
            // Translations are fetched per language and screen name. They are then published, in
            // this order, as the static set, to TranslationsUpdatedHandler subscribers, to
            // ScreenEventManager and to bindings.
            Translations = ServiceLocator.Current.GetInstance<ITranslationManager>().GetTranslations(locString, ScreenName);
            StaticTranslations = Translations;

            TranslationsUpdatedHandler?.Invoke(this, EventArgs.Empty);
            
            ScreenEventManager.RaiseTranslationsChanged(Translations);
            RaisePropertyChanged(() => Translations);
        }
        #endregion
    }
    #endregion

    #region MiraCalBaseViewModel<TCertificate>
    /// <summary>
    /// Binds a screen to a certificate of type TCertificate and adds a header and footer, change
    /// tracking through PreviousCopy, and saving the certificate as XML to the report folder and
    /// the queue.
    /// </summary>
    [Serializable]
    public abstract class MiraCalBaseViewModel<TCertificate> : MiraCalBaseViewModel
        where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
    {
        #region private fields
        private BaseHeaderViewModel _header;
        private BaseFooterViewModel _footer;
        private BaseViewModel _contentFooter;
        private string _waterMarkText;

        /// <summary>
        /// Set in every constructor: the local user app-data path from the utilities proxy,
        /// followed by DSM/ServiceReports.
        /// </summary>
        protected readonly string _reportStorageLocationPath;
        
        #endregion

        /// <summary> A certificate's screens are translated under their screen name. </summary>
        public override string TranslationName => ScreenName;

        #region Constructors
        /// <summary>
        /// Resolves the path through Proxy.Current but assigns no certificate, so
        /// CurrentCertificate keeps its default.
        /// </summary>
        protected MiraCalBaseViewModel()
        {
            _reportStorageLocationPath = GetReportStorageLocationPath(Proxy.Current);
        }

        protected MiraCalBaseViewModel(TCertificate certificate, PRIRONOR.Certificates.Common.IoC.IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName)
            : base(proxy, navigation, language, screenName)
        {
            _reportStorageLocationPath = GetReportStorageLocationPath(proxy);
            CurrentCertificate = certificate;
        }

        protected MiraCalBaseViewModel(TCertificate certificate, string screenName)
            : base(screenName)
        {
            _reportStorageLocationPath = GetReportStorageLocationPath(Proxy.Current);
            CurrentCertificate = certificate;
        }

        /// <summary>
        /// Asks the utilities wrapper, created through the proxy factory, for the app-data path
        /// each time it is called, and appends the report subfolder.
        /// </summary>
        private static string GetReportStorageLocationPath(PRIRONOR.Certificates.Common.IoC.IProxy proxy)
        {
            return System.IO.Path.Combine(proxy.Factory
                .CreateProxy<IDsmUtilitiesWrapper>()
                .Call(x => x.LocalUserAppDataPath), @"DSM/ServiceReports");
        }

        #endregion

        #region public Virtual properties
        public virtual TCertificate CurrentCertificate { get; private set; }

        #endregion

        #region public properties
        public BaseHeaderViewModel Header
        {
            get { return _header; }
            protected set
            {
                _header = value;
                RaisePropertyChanged("Header");
            }
        }

        public BaseFooterViewModel  Footer
        {
            get { return _footer; }
            protected set
            {
                _footer = value;
                RaisePropertyChanged("Footer");
            }
        }

        public BaseViewModel ContentFooter
        {
            get { return _contentFooter; }
            set
            {
                _contentFooter = value;
                RaisePropertyChanged(() => ContentFooter);
            }
        }

        public MiraCalBaseViewModel<TCertificate> PreviousCopy { get; set; }
        public string WaterMarkText
        {
            get { return _waterMarkText; }
            set
            {
                _waterMarkText = value; RaisePropertyChanged(() => WaterMarkText);
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Resets per-screen state before the base marks the screen Initialized. StoredOption is
        /// taken from the certificate only when it is null, so an option passed to Restore takes
        /// precedence over the certificate's.
        /// </summary>
        public override void InitializeViewModel()
        {
            // Clear messages for this viewmodel
            ClearMessages();

            // Reset fields
            PreviousCopy = null;

            // Get certificates location
            if (StoredOption == null)
                StoredOption = CurrentCertificate.CurrentOption;

            // Update translations
            UpdateTranslations(true);

            // Initialize underlying viewmodels
            Header?.InitializeViewModel();
            Footer?.InitializeViewModel();

            // Call upper base implementation
            base.InitializeViewModel();
        }

        /// <summary>
        /// Requires a final, valid screen and user acceptance. It then saves and queues the
        /// certificate as complete or not, following its Complete flag and not cancelled. Finally
        /// it closes with IsClosingSafely set, so CanClose lets the close through.
        /// </summary>
        public override void SaveAndClose(object obj)
        {
            if (CanSaveAndClose(obj) && GetUserAcceptance())
            {
                base.SaveAndClose(obj);

                SaveToQueue(CurrentCertificate.Complete, false);
                IsClosingSafely = true;
                ScreenEventManager.RaiseClose();
            }
        }

        /// <summary>
        /// Set by the confirm or reject callbacks passed to RaiseVerifyChange. While it is true,
        /// CanClose returns true without asking.
        /// </summary>
        public bool ClosingConfirmed { get; set; }
        public override bool CanClose()
        {
            // No confirmation is needed when the certificate has no id yet, after a safe close,
            // after an error, or once closing is confirmed. Otherwise CanClose asks with the
            // VerifyCancel text and returns ClosingConfirmed as it stands when RaiseVerifyChange
            // returns.
            if (string.IsNullOrEmpty(CurrentCertificate.CertificateId) || IsClosingSafely || ErrorHasOccurred|| ClosingConfirmed)
                return true;
            ScreenEventManager.RaiseVerifyChange(Translations["VerifyCancel"], () => ClosingConfirmed = true, () => ClosingConfirmed = false, false);
            return ClosingConfirmed;
        }

        /// <summary>
        /// Asks for confirmation. Confirming sets ClosingConfirmed and raises the cancel event, and
        /// rejecting clears ClosingConfirmed.
        /// </summary>
        public override void CancelCertificate(object obj)
        {
            ScreenEventManager.RaiseVerifyChange(Translations["VerifyCancel"], () =>
            {
                ClosingConfirmed = true;
                ScreenEventManager.RaiseCancelCertificate();
            }, () => ClosingConfirmed = false);
        }

        /// <summary>
        /// Runs from Close. A certificate that has an id, is not closing safely and has no error is
        /// queued as incomplete and cancelled.
        /// </summary>
        protected override void OnCancelCertificate()
        {
            if (string.IsNullOrEmpty(CurrentCertificate.CertificateId) || IsClosingSafely || ErrorHasOccurred)
                return;

            // Save certificate for compliancy etc.
            SaveToQueue(false, true);
        }

        /// <summary>
        /// Stores the current screen and signals leave before writing the certificate as neither
        /// complete nor cancelled. It then closes with IsClosingSafely set, so CanClose skips
        /// confirmation.
        /// </summary>
        public void SuspendCertificate()
        {
            Navigation.SaveCurrentScreen(ScreenValue);
            ScreenEventManager.RaiseScreenLeave();
            SaveToQueue(false, false);// suspend
            IsClosingSafely = true;
            ScreenEventManager.RaiseClose();
        }

        /// <summary>
        /// Builds the path report folder/DocumentTypeCode/CertificateId.xml and creates the
        /// document type folder if it is missing. The same id always gives the same file, so each
        /// later save overwrites it.
        /// </summary>
        protected string GetCertPath()
        {
            // Add appdata
            var reportsPath = System.IO.Path.Combine(_reportStorageLocationPath, CurrentCertificate.DocumentTypeCode);
          
            // Create folder
            var d = new System.IO.DirectoryInfo(reportsPath);
            if (!d.Exists)
                d.Create();

            // Set path
            var serialGuidFilePath = reportsPath + "/" + CurrentCertificate.CertificateId + ".xml";
            return serialGuidFilePath;
        }

        /// <summary>
        /// Copies the device values into the certificate's specification; a complete certificate's
        /// specification is saved as well.
        /// </summary>
        protected virtual void StoreSpecification(bool complete)
        {
            CurrentCertificate.StoreSpecificationData();
            if (complete)
            {
                CurrentCertificate.SaveSpecification();
            }
        }

        /// <summary>
        /// The certificate is serialized and written before StoreSpecification runs, so the file
        /// holds the state from before the specification data is stored. If the file exists,
        /// queueing goes through Retry.Do with the default interval and a count of 3.
        /// </summary>
        public virtual void SaveToQueue(bool complete, bool cancelled = false, bool storeSpecification = true)
        {
            // Serialize certificate
            var certXml = CurrentCertificate.Serialize();
            // Savepath
            string cp = GetCertPath();

            // Write certificate
            using (System.Xml.XmlTextWriter wr = new System.Xml.XmlTextWriter(cp, System.Text.Encoding.UTF8))
            {
                // No indentation is added, so the XML is written compactly.
                wr.Formatting = System.Xml.Formatting.None;
                certXml.Save(wr);
            }

            if (storeSpecification)
            {
                StoreSpecification(complete); 
            }
            // Get the file we just saved for our queue
            var cert = new System.IO.FileInfo(cp);

            // store to queue if file exists
            if (cert.Exists)
                Retry.Do(() => Navigation.StoreCurrentScreenInQueue(cp, complete, cancelled), Retry.DefaultRetryInterval, 3);
        }

        /// <summary>
        /// Without a PreviousCopy there is nothing to compare, so no changes are reported.
        /// Otherwise the generic overload decides, and it reports none unless a subclass overrides
        /// it.
        /// </summary>
        protected override bool HaveChangesBeenMade()
        {
            if (PreviousCopy == null) return false;
            return HaveChangesBeenMade(PreviousCopy);
        }
        /// <summary>
        /// Keeps PreviousCopy in _previousCopy so it survives Restore, whose InitializeViewModel
        /// sets PreviousCopy to null. RestorePreviousCopy puts it back afterwards.
        /// </summary>
        protected override void StorePreviousCopy()
        {
            _previousCopy = PreviousCopy;
        }
        protected override void RestorePreviousCopy()
        {
            PreviousCopy = _previousCopy;
        }
        private MiraCalBaseViewModel<TCertificate> _previousCopy;

        public virtual bool HaveChangesBeenMade<T>(T copy) where T : MiraCalBaseViewModel<TCertificate>
        {
            return false;
        }

        public string GetScreenName()
        {
            return ScreenName;
        }
        #endregion
    }
    #endregion

    #region MiraCalDcsrBaseViewModel<TCertificate>
    /// <summary>
    /// Adds only an abstract DcsrReport, and its constructors pass their arguments straight to the
    /// generic base.
    /// </summary>
    [Serializable]
    public abstract class MiraCalDcsrBaseViewModel<TCertificate> : MiraCalBaseViewModel<TCertificate>, IDcsrViewModel
        where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
    {
        #region DCSR Properties
        public abstract PRIRONOR.Certificates.DCSR.Models.Report DcsrReport { get; set; }
        #endregion

        #region Constructors
        protected MiraCalDcsrBaseViewModel()
        {

        }

        protected MiraCalDcsrBaseViewModel(TCertificate certificate, PRIRONOR.Certificates.Common.IoC.IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName) : base(certificate, proxy, navigation, language, screenName)
        {
        }

        protected MiraCalDcsrBaseViewModel(TCertificate certificate, string screenName) : base(certificate, screenName)
        {
        }
        #endregion
    }
    #endregion
}
