/*
 * A decision screen lets the user choose to proceed as left, complete, or suspend the certificate.
 * InitializeViewModel builds the three translated choices and selects the first. The choice is
 * applied only when the user moves forward. Save then records it on the certificate and may
 * disable editing or suspend the certificate. After that forward save, ShouldDisplay hides the
 * screen.
 */
using ISFS.WPF.Core;
using NorreRo.Core;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.ALROLIA.Models;

namespace NorreRo.AlroLia.ViewModels
{
    public class DecisionViewModel : AlroLiaBaseViewModel
    {
        /// <summary>
        /// This holds the OptionsPerformed value that an AsLeft save overwrote, so a later
        /// non-AsLeft save can restore it. Until an AsLeft save runs, it keeps the type's default
        /// value.
        /// </summary>
        private UniqueOption previousCertificateOption;
        private OptionItem _selectedOption;

        public enum DecisionOption
        {
            AsLeft = 0,
            Complete = 1,
            Suspend = 2,
        }

        #region Constructors

        public DecisionViewModel(IOVscCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new OVsCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
            
            // Moving forward commits the selection. Moving back calls Save(false), which changes
            // nothing.
            OnMovingNext += () =>
            {
                Save(true);
            };

            OnMovingPrevious += () =>
            {
                Save(false);
            };
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();


            // UpdateTranslationsLocal renames the items by index, so it depends on this order.
            // Selecting Options[0] makes AsLeft the default choice.
            Options = new System.Collections.ObjectModel.ObservableCollection<OptionItem>()
            {
                new OptionItem()
                {
                    Option = DecisionOption.AsLeft,
                    Name = Translations["ProceedAsLeft"]
                },
                new OptionItem()
                {
                    Option = DecisionOption.Complete,
                    Name = Translations["ProceedComplete"]
                },
                new OptionItem()
                {
                    Option = DecisionOption.Suspend,
                    Name = Translations["ProceedSuspend"]
                }
            };

            // The handler renames the existing OptionItem objects in place, so SelectedOption
            // still refers to an item in the list.
            Translations.CollectionChanged += (sender, args) =>
            {
                UpdateTranslationsLocal();
            };

            SelectedOption = Options[0];
        }

        /// <summary>
        /// The screen is hidden after a forward save has set Proceeded on this instance. It is also
        /// hidden when the certificate skips to service recommendations.
        /// </summary>
        public override bool ShouldDisplay()
        {
            return base.ShouldDisplay()
                && !Proceeded
                && !CurrentCertificate.SkipToServiceRecommendations;
        }

        #endregion

        #region Methods

        /// <summary>
        /// This screen reports no errors or messages to a parent and has no child messages.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        public override System.Collections.Generic.IEnumerable<Core.Models.Message> GetChildMessages()
        {
            return System.Linq.Enumerable.Empty<Core.Models.Message>();
        }


        private void Save(bool proceed)
        {
            if (proceed)
            {
                Proceeded = true;
                SetCertificateOptionPerformed(SelectedOption.Option);
                // AsLeft maps to Options.AsLeft, while Complete and Suspend both map to
                // Options.AsFound.
                CurrentCertificate.CurrentOption = SelectedOption.Option == DecisionOption.AsLeft ? PRIRONOR.Certificates.Common.Models.Options.AsLeft : PRIRONOR.Certificates.Common.Models.Options.AsFound;

                // AsLeft and Suspend disable editing, and Complete leaves it enabled. Suspend also
                // suspends the certificate, after editing is disabled.
                if (SelectedOption.Option == DecisionOption.AsLeft
                    || SelectedOption.Option == DecisionOption.Suspend)
                {
                    CertificateNavigation.Current.DisableEditing();
                }
            
                if (SelectedOption.Option == DecisionOption.Suspend)
                {
                    SuspendCertificate();
                }
            }
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Proceeded lives only on this instance. A forward save sets it and nothing here clears
        /// it.
        /// </summary>
        private bool Proceeded { get; set; }

        public DecisionViewModel.OptionItem SelectedOption
        {
            get
            {
                return _selectedOption;
            }
            set
            {
                _selectedOption = value;
                RaisePropertyChanged(() => SelectedOption);
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<OptionItem> Options { get; set; }

        public class OptionItem
        {
            public string Name { get; set; }
            public DecisionOption Option { get; set; }
        }

        /// <summary>
        /// InitializeViewModel must run first, since Options is null until then. Only the third
        /// item is guarded by a count check.
        /// </summary>
        public void UpdateTranslationsLocal()
        {
            Options[0].Name = Translations["ProceedAsLeft"];
            Options[1].Name = Translations["ProceedComplete"];
            if (Options.Count > 2)
            {
                Options[2].Name = Translations["ProceedSuspend"];
            }
        }


        #endregion

        #region Private methods

        /// <summary>
        /// Suppose OptionsPerformed was X and the user saves AsLeft. X is kept and AsFoundAndAsLeft
        /// is written. A later Complete or Suspend save writes X back. A non-AsLeft save with no
        /// earlier AsLeft save on this instance writes the field's default.
        /// </summary>
        private void SetCertificateOptionPerformed(DecisionOption value)
        {
            if (value == DecisionOption.AsLeft)
            {
                previousCertificateOption = CurrentCertificate.OptionsPerformed;
                CurrentCertificate.OptionsPerformed = UniqueOption.AsFoundAndAsLeft;
            }
            else if (value != DecisionOption.AsLeft)
            {
                CurrentCertificate.OptionsPerformed = previousCertificateOption;
            }
        }
        #endregion
    }
}
