using System;
using System.Diagnostics;
using System.Linq.Expressions;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// Base view model for footer used in NorreRo screens.
    /// </summary>
    [Serializable]
    public abstract class BaseFooterViewModel : NotifyPropertyBase
    {
        #region Fields
        private string _technicianName;
        private string _technicianNumber;
        private string _version;
        private double _height;
        #endregion

        #region Properties
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="viewModel">Parent view model of the footer view model</param>
        protected BaseFooterViewModel(MiraCalBaseViewModel viewModel)
        {
            ViewModel = viewModel;
            // The handler is a lambda, so it cannot be unsubscribed. The footer stays attached to
            // the parent's event for as long as the parent lives.
            ViewModel.TranslationsUpdatedHandler += (sender, args) => UpdateTranslations();
        }
        /// <summary>
        /// Default initialization that is called from the code behind.
        /// This can be overridden to do custom initialization of view models.
        /// </summary>
        public virtual void InitializeViewModel()
        {
            // The version comes from the file holding CertificateNavigation, not from the running
            // executable. FileVersion is null when that file has no file version resource.
            var version = FileVersionInfo.GetVersionInfo(typeof(CertificateNavigation).Assembly.Location).FileVersion;
            var dsm = ViewModel.ProxyAccess.Factory.CreateProxy<IDsmUtilitiesWrapper>();
            // The user name is fetched first because both attribute lookups below are keyed on it.
            TechnicianNumber = dsm.Call(x => x.GetDsmUserName());
            var firstName = dsm.Call(x => x.GetUserAttributeFromDrm(TechnicianNumber, "FirstName"));
            var lastName = dsm.Call(x => x.GetUserAttributeFromDrm(TechnicianNumber, "LastName"));
            // If either name part is null or empty, the result still has the separating space,
            // which shows as a leading or trailing space.
            TechnicianName = $"{firstName} {lastName}";
            Version = version;
        }

        /// <summary>
        /// Property: View model for the parent mira cal view model.
        /// </summary>
        protected MiraCalBaseViewModel ViewModel { get; set; }

        /// <summary>
        /// Property: The name of the logged-in technician.
        /// </summary>
        public string TechnicianName
        {
            get
            {
                return _technicianName;
            }
            set
            {
                _technicianName = value;
                RaisePropertyChanged(() => TechnicianName);
            }
        }

        /// <summary>
        /// Property: The number of the logged-in technician.
        /// </summary>
        public string TechnicianNumber
        {
            get
            {
                return _technicianNumber;
            }
            set
            {
                _technicianNumber = value;
                RaisePropertyChanged(() => TechnicianNumber);
            }
        }

        /// <summary>
        /// Property: The version of this application being used.
        /// </summary>
        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
                RaisePropertyChanged(() => Version);
            }
        }

        /// <summary>
        /// Property: The current localized translations for the current language.
        /// </summary>
        public TranslationDictionary Translations
        {
            get
            {
                // Translations are stored on the parent, so assigning here replaces the dictionary
                // the header and other screens share.
                return ViewModel.Translations;
            }
            set
            {
                ViewModel.Translations = value;
            }
        }

        /// <summary>
        /// The height of the footer.
        /// </summary>
        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
                RaisePropertyChanged(() => Height);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Method: Notifies observer that the <see cref="Translations"/> property has changed.
        /// </summary>
        public void UpdateTranslations()
        {
            // Only raises the change notification. Bindings re-read the parent's dictionary, which
            // may already have been replaced.
            RaisePropertyChanged(() => Translations);
        }

        #endregion
    }
}
