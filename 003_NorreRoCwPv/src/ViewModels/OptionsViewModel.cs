/*
 * Lets the user pick a specification source and a tolerance division and edit contact details,
 * then writes them to the certificate on Save. Choosing a source refills the tolerance division
 * list and resets the division. That reset runs the division setter, which swaps the info messages
 * to match the source. Contact fields are loaded from the certificate's Specification in
 * InitializeViewModel. The screen hides itself once completed and reports no parent or child
 * messages.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes.Implementations;
using NorreRo.Core.ViewModels;
using NorreRo.CwPv.Models;
using System.Collections.ObjectModel;

namespace NorreRo.CwPv.ViewModels
{
    public class OptionsViewModel : CwPvBaseViewModel
    {
        public OptionsViewModel(ICwPvCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new CwPvCertificateHeaderViewModel(this, screenName);
            Footer = new CwPvGenericFooterViewModel(this);

            SpecificationSources = new ObservableCollection<Specification>();
            ToleranceDivisions = new ObservableCollection<ToleranceDivision>();

            // Lists every Specification member, while ToleranceDivisions stays empty until a
            // source is selected.
            typeof(Specification).GetEnumValues().Cast<Specification>().ToList().ForEach(x => SpecificationSources.Add(x));
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Reads contact values from CurrentCertificate.Specification, while Save writes them
            // to properties directly on CurrentCertificate.
            ContactName = CurrentCertificate.Specification.ContactName;
            ContactEmail = CurrentCertificate.Specification.ContactEmail;
            ContactPhone = CurrentCertificate.Specification.ContactPhone;
        }

        protected override void Save()
        {
            // Nothing is written once the screen is completed or while it is invalid. The .Value
            // reads below throw InvalidOperationException if either selection is null, and
            // OptionsViewModelValidator's NotNull rules report that case.
            if (IsCompleted || !IsValid)
                return;

            CurrentCertificate.SpecificationSource = SelectedSpecificationSource.Value;
            CurrentCertificate.ToleranceDivision = SelectedToleranceDivision.Value;
            CurrentCertificate.ContactName = ContactName;
            CurrentCertificate.ContactEmail = ContactEmail;
            CurrentCertificate.ContactPhone = ContactPhone;
        }

        public override bool ShouldDisplay()
        {
            // Hides the screen once it is completed.
            return !IsCompleted;
        }

        private Specification? _selectedSpecificationSource;

        public Specification? SelectedSpecificationSource
        {
            get { return _selectedSpecificationSource; }
            set
            {
                _selectedSpecificationSource = value;

                // Clearing before refilling keeps the list free of duplicates when a source is
                // chosen again.
                ToleranceDivisions.Clear();
                typeof(ToleranceDivision).GetEnumValues().Cast<ToleranceDivision>().ToList().ForEach(x => ToleranceDivisions.Add(x));

                RaisePropertyChanged(() => SelectedSpecificationSource);

                // This sets the enum's zero member, not null. Going through the setter also runs
                // the message update for the new source.
                SelectedToleranceDivision = default(ToleranceDivision);
            }
        }

        public ObservableCollection<Specification> SpecificationSources
        {
            get;
            set;
        }

        private ToleranceDivision? _selectedToleranceDivision;

        public ToleranceDivision? SelectedToleranceDivision
        {
            get { return _selectedToleranceDivision; }
            set
            {
                _selectedToleranceDivision = value;
                RaisePropertyChanged(() => SelectedToleranceDivision);

                // Any source other than InService, including null, shows the maintenance message.
                if (SelectedSpecificationSource == Specification.InService)
                {
                    RemoveMessage("MaintenanceMessage");
                    AddInfo("InServiceMessage");
                }
                else
                {
                    RemoveMessage("InServiceMessage");
                    AddInfo("MaintenanceMessage");
                }

                // Both specification messages are removed so that only the one for the current
                // source remains; for example, Maintenance adds MaintenanceSpecification.
                RemoveMessage(Specification.InService.ToString() + "Specification");
                RemoveMessage(Specification.Maintenance.ToString() + "Specification");

                AddInfo(SelectedSpecificationSource.ToString() + "Specification");
            }
        }

        private string _contactName;

        public string ContactName
        {
            get { return _contactName; }
            set
            {
                _contactName = value;
                RaisePropertyChanged(() => ContactName);
            }
        }

        private string _contactEmail;

        public string ContactEmail
        {
            get { return _contactEmail; }
            set
            {
                _contactEmail = value;
                RaisePropertyChanged(() => ContactEmail);
            }
        }

        private string _contactPhone;

        public string ContactPhone
        {
            get { return _contactPhone; }
            set
            {
                _contactPhone = value;
                RaisePropertyChanged(() => ContactPhone);
            }
        }


        //DropDown Values
        public ObservableCollection<ToleranceDivision> ToleranceDivisions
        {
            get;
            set;
        }

        /// <summary>
        /// This and UpdateParentMessages are empty, and GetChildMessages returns nothing, so this
        /// screen pushes nothing to a parent and reports no child messages.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        public override System.Collections.Generic.IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        private bool _isFocusValid;

        /// <summary>
        /// OptionsViewModelValidator requires this to be true before the screen passes validation.
        /// </summary>
        public bool IsFocusValid
        {
            get { return _isFocusValid; }
            set
            {
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
            }
        }

        private ICommand _resetFocusCommand;

        public ICommand ResetFocusCommand
        {
            get { return _resetFocusCommand; }
            set
            {
                _resetFocusCommand = value;
                RaisePropertyChanged(() => ResetFocusCommand);
            }
        }
    }
}
