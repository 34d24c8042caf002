using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// Base view model for the header view model used across NorreRo
    /// </summary>
    [Serializable]
    public abstract class BaseHeaderViewModel : NotifyPropertyBase
    {
        #region Properties
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="viewModel">Parent view model.</param>
        protected BaseHeaderViewModel(MiraCalBaseViewModel viewModel)
        {
            ViewModel = viewModel;
            // The handler is a named virtual method so derived headers can override
            // TranslationsUpdated and still be subscribed.
            ViewModel.TranslationsUpdatedHandler += TranslationsUpdated;
        }

        /// <summary>
        /// Method: Updates all bound header view properties so that correct values are displayed.
        /// </summary>
        private void RefreshTranslations()
        {
            // ScreenTitle is computed and Title and ScreenName do not notify, so they must be
            // raised here whenever the name or the language changes.
            RaisePropertyChanged(() => Translations);
            RaisePropertyChanged(() => ScreenTitle);
            RaisePropertyChanged(() => Title);
            RaisePropertyChanged(() => ScreenName);
        }
        /// <summary>
        /// Property: Lists all available languages used for localization.
        /// </summary>
        public ObservableCollection<TranslationLanguage> Languages
        {
            get
            {
                return ViewModel.Languages;
            }
            set
            {
                ViewModel.Languages = value;
            }
        }

        /// <summary>
        /// Property: The name of the current screen.
        /// </summary>
        public string ScreenName { get; set; }

        /// <summary>
        /// Property: The full title of the current screen being viewed.
        /// </summary>
        public virtual string ScreenTitle
        {
            get
            {
                const string screenTitleKey = "Label_ScreenTitle";
                const string screenTitle = "Title";
                // The screen-specific key is name + "Screen" + "Title", e.g. ScreenName "Balance"
                // gives "BalanceScreenTitle". A null ScreenName gives "ScreenTitle".
                var screenTitlePath = string.Format("{0}{1}{2}", ScreenName, "Screen", screenTitle);
                if (ViewModel.Translations.ContainsKey(screenTitlePath))
                {
                    return ViewModel.Translations[screenTitlePath];
                }
                // The lookup order is screen-specific key, then "Label_ScreenTitle", then "Title".
                // If none exists, the dictionary indexer is called with the screen-specific key.
                return ViewModel.Translations.ContainsKey(screenTitleKey) ? ViewModel.Translations[screenTitleKey] :
                    ViewModel.Translations.ContainsKey(screenTitle) ? ViewModel.Translations[screenTitle] : ViewModel.Translations[screenTitlePath];
            }
        }

        /// <summary>
        /// The currently selected language.
        /// </summary>
        public TranslationLanguage SelectedLanguage
        {
            get
            {
                return ViewModel.SelectedLanguage;
            }
            set
            {
                // The value is stored on the parent, so every header and footer bound to that
                // parent sees the same language.
                ViewModel.SelectedLanguage = value;
                RaisePropertyChanged(() => SelectedLanguage);
            }
        }

        /// <summary>
        /// Property: The partial title of the current screen being viewed.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Property: The current localized translations for the current language.
        /// </summary>
        public TranslationDictionary Translations
        {
            get { return ViewModel.Translations; }
            set { ViewModel.Translations = value; }
        }

        /// <summary>
        /// Viewmodel for the parent view model.
        /// </summary>
        protected MiraCalBaseViewModel ViewModel { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Default initialization that is called from the code behind.
        /// This can be overridden to do custom initialization of view models.
        /// </summary>
        public virtual void InitializeViewModel()
        {
        }

        /// <summary>
        /// Method: Updates <see cref="ScreenName"/> and refreshes the display.
        /// </summary>
        /// <param name="screenName">The name of the currently displayed screen.</param>
        public void UpdateScreenName(string screenName)
        {
            // The name is set before the refresh because ScreenTitle is built from it.
            ScreenName = screenName;
            RefreshTranslations();
        }

        /// <summary>
        /// Method: Updates the displayed header title when translations are changed.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        protected virtual void TranslationsUpdated(object sender, EventArgs e)
        {
            RefreshTranslations();
        }
        #endregion
    }
}
