/*
 * Holds a screen's three yes/no answers about a device as entries of the shared YesNo list and
 * writes them into the current certificate's DeviceUseRun. A No for intended use or installation
 * details makes DeviceUseFailed true, which adds an error message and, when editing is enabled,
 * makes MoveNext ask for confirmation before failing the certificate. InitializeViewModel must run
 * first: it builds the YesNo list from Translations, defaults two answers to Yes and subscribes to
 * translation changes, after which each change rebuilds the list and reselects the same answers by
 * value. Save and Restore move answers between the view model and the certificate, and the nested
 * validator requires all answers only while device use has not failed.
 */
using System.Collections.ObjectModel;
using System.Linq;
using FluentValidation;
using NorreRo.CLV.Models;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CLV.ViewModels
{
    public class DeviceUseViewModel : CLVBaseViewModel
    {
        private EnumListItem<YesNoOptions> _installationDetails;
        private EnumListItem<YesNoOptions> _intendedUse;
        /// <summary>
        /// Backs IsFocusValid, which the validator requires to be true unless device use has
        /// failed.
        /// </summary>
        private bool _isFocusValid;
        private EnumListItem<YesNoOptions> _minimumNetLoad;

        /// <summary>
        /// Leaves Header, Footer and YesNo unset, so UpdateLists would fail on the null YesNo list;
        /// the two-argument constructor is the one that prepares them.
        /// </summary>
        public DeviceUseViewModel()
        {
        }

        public DeviceUseViewModel( ICLVCertificate certificate, string screenName )
            : base( certificate, screenName )
        {
            Header = new CLVCertificateHeaderViewModel( this, screenName );
            Footer = new FooterViewModel( this );

            // Stays empty until UpdateLists fills it from Translations during InitializeViewModel
            // or a translation change.
            YesNo = new ObservableCollection<EnumListItem<YesNoOptions>>();
        }

        #region Properties

        public bool IsFocusValid
        {
            get
            {
                return _isFocusValid;
            }
            set
            {
                // Change notification is raised on every set, but validation reruns only when the
                // value actually changes.
                bool original = _isFocusValid;
                _isFocusValid = value;
                RaisePropertyChanged( () => IsFocusValid );

                if ( original != value )
                {
                    ValidateProperty( () => IsFocusValid );
                }
            }
        }

        public ObservableCollection<EnumListItem<YesNoOptions>> YesNo { get; set; }

        public EnumListItem<YesNoOptions> IntendedUse
        {
            get
            {
                return _intendedUse;
            }
            set
            {
                _intendedUse = value;
                RaisePropertyChanged( () => IntendedUse );
                // Runs after the new value is stored so the DeviceUseFailed error is added or
                // removed to match; MinimumNetLoad is then re-notified as well.
                CheckDeviceUseFailed();
                RaisePropertyChanged( () => MinimumNetLoad );
            }
        }

        /// <summary>
        /// Keeps the "DeviceUseFailed" message in step with the computed property: notifies its
        /// change, then adds the error when it is true and removes it otherwise.
        /// </summary>
        private void CheckDeviceUseFailed()
        {
            RaisePropertyChanged( () => DeviceUseFailed );
            if ( DeviceUseFailed )
            {
                AddError( "DeviceUseFailed" );
            }
            else
            {
                RemoveMessage( "DeviceUseFailed" );
            }
        }

        public bool DeviceUseFailed
        {
            get
            {
                // Only an explicit No fails, and a null selection counts as not failed:
                // IntendedUse = Yes with InstallationDetails = null gives false, while
                // InstallationDetails = No gives true whatever IntendedUse holds. MinimumNetLoad
                // plays no part.
                return ( IntendedUse != null && IntendedUse.Value == YesNoOptions.No ) ||
                       ( InstallationDetails != null && InstallationDetails.Value == YesNoOptions.No );
            }
        }

        public override bool IsEditingEnabled
        {
            get
            {
                // Editing is off once the certificate has failed or is set to fail to the results
                // screen, even if the base allows it; the setter writes only the base value, so
                // setting true can still read back false.
                return base.IsEditingEnabled && !CurrentCertificate.IsCertificateFailed && !CurrentCertificate.FailToResultsScreen;
            }
            set
            {
                base.IsEditingEnabled = value;
            }
        }

        public EnumListItem<YesNoOptions> InstallationDetails
        {
            get
            {
                return _installationDetails;
            }
            set
            {
                _installationDetails = value;
                RaisePropertyChanged( () => InstallationDetails );
                CheckDeviceUseFailed();

                RaisePropertyChanged( () => MinimumNetLoad );
            }
        }

        public EnumListItem<YesNoOptions> MinimumNetLoad
        {
            get
            {
                return _minimumNetLoad;
            }
            set
            {
                _minimumNetLoad = value;
                RaisePropertyChanged( () => MinimumNetLoad );
            }
        }

        #endregion Properties

        protected override void TranslationsChanged( ObservableDictionary<string, string> translations )
        {
            base.TranslationsChanged( translations );
            // UpdateTranslationsLocal reads Translations through UpdateLists, so the rebuild is
            // skipped when the base leaves it null.
            if ( Translations != null )
            {
                UpdateTranslationsLocal();
            }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            UpdateTranslationsLocal();

            // Rebuilds the Yes/No labels whenever the translations dictionary changes in place,
            // not only when it is replaced.
            Translations.CollectionChanged += TranslationsCollectionChanged;

            UpdateLists();
            // Both answers are defaulted to Yes after the list exists, replacing any answer
            // UpdateTranslationsLocal picked from the certificate; MinimumNetLoad is not defaulted
            // here.
            IntendedUse = YesNo.FirstOrDefault( t => t.Value == YesNoOptions.Yes );
            InstallationDetails = YesNo.FirstOrDefault( y => y.Value == YesNoOptions.Yes );
        }

        private void TranslationsCollectionChanged( object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
        {
            UpdateTranslationsLocal();
        }

        protected override void Save()
        {
            base.Save();

            // A missing selection is stored as null rather than a default enum value.
            CurrentCertificate.DeviceUseRun.IntendedUse = IntendedUse == null ? ( YesNoOptions? )null : IntendedUse.Value;
            CurrentCertificate.DeviceUseRun.InstallationDetails = InstallationDetails == null ? ( YesNoOptions? )null : InstallationDetails.Value;
            CurrentCertificate.DeviceUseRun.MinimumNetLoad = MinimumNetLoad == null ? ( YesNoOptions? )null : MinimumNetLoad.Value;

            // A No also sets the matching comment flag; a Yes does not clear a flag set earlier.
            if ( IntendedUse != null && IntendedUse.Value == YesNoOptions.No )
            {
                CurrentCertificate.DeviceCommentsRun.IntendedUseNotMeetsReq = true;
            }

            if ( InstallationDetails != null && InstallationDetails.Value == YesNoOptions.No )
            {
                CurrentCertificate.DeviceCommentsRun.DeviceInstalledNotMeetsReq = true;
            }

            // Snapshot taken after the certificate has been updated.
            PreviousCopy = PRIRONOR.Certificates.Common.Utils.Extensions.Clone( this );
        }

        public override void Restore( Options option )
        {
            base.Restore( option );
            // A null saved value matches no entry, since Yes or No never equals null, so
            // FirstOrDefault returns null and the answer is left unselected.
            IntendedUse = YesNo.FirstOrDefault( x => x.Value == CurrentCertificate.DeviceUseRun.IntendedUse );
            InstallationDetails = YesNo.FirstOrDefault( x => x.Value == CurrentCertificate.DeviceUseRun.InstallationDetails );
            MinimumNetLoad = YesNo.FirstOrDefault( x => x.Value == CurrentCertificate.DeviceUseRun.MinimumNetLoad );
        }

        #region Private Methods

        private void UpdateLists()
        {
            YesNo.Clear();
            // Labels are looked up by the enum name, and new item instances are made each time,
            // which is why callers reselect answers by value afterwards.
            YesNo.Add( new EnumListItem<YesNoOptions>( YesNoOptions.Yes, Translations[YesNoOptions.Yes.ToString()] ) );
            YesNo.Add( new EnumListItem<YesNoOptions>( YesNoOptions.No, Translations[YesNoOptions.No.ToString()] ) );
        }

        private void UpdateTranslationsLocal()
        {
            // Selections are captured by value before the list is rebuilt, falling back to the
            // certificate's saved answer when nothing is selected; e.g. IntendedUse null with
            // DeviceUseRun.IntendedUse = No reselects the new No entry.
            YesNoOptions? currentIntendedUse = IntendedUse != null ? IntendedUse.Value : CurrentCertificate.DeviceUseRun.IntendedUse;
            YesNoOptions? currentInstallationDetails = InstallationDetails != null ? InstallationDetails.Value : CurrentCertificate.DeviceUseRun.InstallationDetails;
            YesNoOptions? currentMinimumNetLoad = MinimumNetLoad != null ? MinimumNetLoad.Value : CurrentCertificate.DeviceUseRun.MinimumNetLoad;

            UpdateLists();

            // Going through the setters reruns the failed check against the new items.
            IntendedUse = currentIntendedUse != null ? YesNo.FirstOrDefault( x => x.Value == currentIntendedUse ) : null;
            InstallationDetails = currentInstallationDetails != null ? YesNo.FirstOrDefault( x => x.Value == currentInstallationDetails ) : null;
            MinimumNetLoad = currentMinimumNetLoad != null ? YesNo.FirstOrDefault( x => x.Value == currentMinimumNetLoad ) : null;
        }

        #endregion Private Methods

        #region IParentViewModel

        /// <summary>
        /// Does nothing; this screen passes no errors to a parent.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        /// <summary>
        /// Does nothing; this screen passes no messages to a parent.
        /// </summary>
        public override void UpdateParentMessages()
        {
        }

        #endregion IParentViewModel

        /// <summary>
        /// When failed and editable, collects the translated field names of each No answer,
        /// installation details before intended use, fills them comma-joined into VerifyFailedTest
        /// and raises a confirmation whose first action does nothing and whose second runs
        /// FailCert. Otherwise navigation proceeds normally.
        /// </summary>
        public override void MoveNext( object obj )
        {
            if ( DeviceUseFailed && IsEditingEnabled )
            {
                var messageField = new System.Collections.Generic.List<string>();
                if ( InstallationDetails != null && InstallationDetails.Value == YesNoOptions.No )
                {
                    messageField.Add( Translations["InstallationDetailsFields"] );
                }

                if ( IntendedUse != null && IntendedUse.Value == YesNoOptions.No )
                {
                    messageField.Add( Translations["IntendedUseField"] );
                }

                ScreenEventManager.RaiseVerifyChange( string.Format( Translations["VerifyFailedTest"], string.Join( ", ", messageField ) ), () =>
                {
                    // Nothing to do here!
                }, () =>
                {
                    FailCert( obj );
                },

                false

                );
            }
            else
            {
                base.MoveNext( obj );
            }
        }

        /// <summary>
        /// Saves first so the No answers and comment flags reach the certificate before it is
        /// marked failed, then calls the base MoveNext to skip the confirmation in the override.
        /// </summary>
        public void FailCert( object obj )
        {
            Save();
            CurrentCertificate.IsDeviceUsedScreenFailed = true;
            base.MoveNext( obj );
        }

        /// <summary>
        /// Only marks the screen failed; nothing is saved and no navigation happens.
        /// </summary>
        public override void FailScreen()
        {
            CurrentCertificate.IsDeviceUsedScreenFailed = true;
        }

        public override System.Collections.Generic.IEnumerable<NorreRo.Core.Models.Message> GetChildMessages()
        {
            return Enumerable.Empty<NorreRo.Core.Models.Message>();
        }

        public override bool ShouldDisplay()
        {
            // A null inspection type hides the screen, as does Deactivate_Skip or an earlier
            // failed visual examination or device information check.
            return base.ShouldDisplay() && !CurrentCertificate.IsVisualEximinationFailed &&
                !CurrentCertificate.DeviceInformationFailed && CurrentCertificate.Device.TypeOfInspection.HasValue &&
                CurrentCertificate.Device.TypeOfInspection.Value != TypeOfInspection.Deactivate_Skip;
        }

        #region Validation

        public class DeviceUseViewModelValidator : MiraCalBaseValidator<DeviceUseViewModel>
        {
            public DeviceUseViewModelValidator()
            {
                // Every rule is skipped once device use has failed, so a No answer does not also
                // raise required-field messages; the three answer rules are further skipped when
                // editing is disabled, while IsFocusValid must still be true.
                RuleFor( x => x.IsFocusValid ).Equal( true ).When( x => !x.DeviceUseFailed ).WithMessage( "AllFieldsRequireVerification" );
                RuleFor( x => x.IntendedUse ).NotEmpty().When( x => !x.DeviceUseFailed && x.IsEditingEnabled ).WithMessage( "IntendedUseRequired" );
                RuleFor( x => x.InstallationDetails ).NotEmpty().When( x => !x.DeviceUseFailed && x.IsEditingEnabled ).WithMessage( "InstallationDetailsRequired" );
                RuleFor( x => x.MinimumNetLoad ).NotEmpty().When( x => !x.DeviceUseFailed && x.IsEditingEnabled ).WithMessage( "MinimumNetLoadRequired" );
            }
        }

        #endregion Validation
    }
}
