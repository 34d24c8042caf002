/*
 * Represents one certification case number inside a CertificationCaseViewModel: the number, its
 * default flag, and the titrator equipment assigned to it. The validator at the end requires a
 * non-blank number of at most 15 characters that is unique, ignoring case, among the parent's
 * cases. Every change of the number is validated first. Only a valid change raises
 * CertificationCaseNumberChanged with the last reported number and the new one. The parent's
 * translations, case list and update methods are reached through delegates captured in the
 * constructor, so each read sees the parent's current state.
 */
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using NorreRo.Core.Common;
using NorreRo.Core.Models;

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels
{
    public class CertificationCaseItemViewModel : BaseValidatingViewModel
    {
        public delegate void CertificationCaseNumberUpdatedHandler(string oldCertificationCaseNumber, string newCertificationCaseNumber);
        public event CertificationCaseNumberUpdatedHandler CertificationCaseNumberChanged;

        private readonly Func<ObservableDictionary<string, string>> _translations;
        private readonly Action _updateParentErrors;
        private readonly Action _updateParentMessages;
        private readonly Func<List<string>> _existingCertificationCaseNumbers;
        private readonly Func<IEnumerable<BaseEquipmentViewModel>> _titratorEquipentSelectionFunction;

        private string _certificationCaseNumber;
        private bool _isDefault;

        public CertificationCaseItemViewModel(CertificationCaseViewModel parent, string caseNumber,
            bool isDefault, Func<IEnumerable<BaseEquipmentViewModel>> titratorEquipentSelectionFunction)
        {
            // Storing lambdas rather than values means the translations and the list of case
            // numbers are looked up fresh each time they are used.
            _translations = () => parent.Translations;
            _updateParentErrors = parent.UpdateParentErrors;
            _updateParentMessages = parent.UpdateParentMessages;
            _existingCertificationCaseNumbers = () =>
                parent.CertificationCaseList.Select(x => x.CertificationCaseNumber).ToList();
            _titratorEquipentSelectionFunction = titratorEquipentSelectionFunction;

            // OriginalCertificationCaseNumber never changes after this point.
            // PreviousCertificationCaseNumber moves forward only when a valid change has been
            // reported.
            OriginalCertificationCaseNumber = caseNumber;
            PreviousCertificationCaseNumber = caseNumber;

            // No handler can be subscribed yet, so this first assignment only validates the number
            // and raises no change event.
            CertificationCaseNumber = caseNumber;
            IsDefault = isDefault;

            AddIsValidListener(parent);
        }

        public ObservableCollection<BaseEquipmentViewModel> RelatedEquipment
        {
            get
            {
                var equipments = GetRelatedEquipment().ToList();
                
                // A placeholder item keeps the bound list from being empty. NoEquipmentAttached
                // still reports the real state.
                if (!equipments.Any())
                {
                    equipments.Add(new EquipmentMockupViewModel());
                }

                return new ObservableCollection<BaseEquipmentViewModel>(equipments); 
            }
        }

        public bool NoEquipmentAttached
        {
            get { return GetRelatedEquipment().Any()==false; }
        }

        public ObservableDictionary<string, string> Translations
        {
            get { return _translations(); }
        }

        public override bool IsValid
        {
            get
            {
                // Reading validity also raises notifications for the indicator and its tooltip, so
                // bindings refresh whenever a parent checks IsValid.
                RaisePropertyChanged(() => ValidationResult);
                RaisePropertyChanged(() => ValidationResultTooltip);

                return base.IsValid;
            }
        }

        public override bool HasWarnings
        {
            get
            {
                RaisePropertyChanged(() => ValidationResult);
                RaisePropertyChanged(() => ValidationResultTooltip);

                return base.HasWarnings;
            }
        }

        public virtual IndicationResult ValidationResult
        {
            get
            {
                // Reads the base members directly so that no further change notifications are
                // raised. For example, valid with warnings gives Warning, and invalid gives
                // Failure2 whatever the warnings are.
                return !base.IsValid
                    ? IndicationResult.Failure2
                    : (base.HasWarnings ? IndicationResult.Warning : IndicationResult.Success);
            }
        }

        public virtual string ValidationResultTooltip
        {
            get
            {
                switch (ValidationResult)
                {
                    case IndicationResult.NotDefined:
                    case IndicationResult.Success:
                        return string.Empty;
                    case IndicationResult.Failure2:
                        // The ValidationFailed and ValidationWarning keys must exist in
                        // Translations for these lookups to succeed.
                        return Translations["ValidationFailed"];
                    case IndicationResult.Warning:
                        return Translations["ValidationWarning"];
                    default:
                        return string.Empty;

                }
            }
        }

        public string OriginalCertificationCaseNumber { get; private set; }
        public string PreviousCertificationCaseNumber { get; set; }

        public bool IsDefault
        {
            get { return _isDefault; }
            set
            {
                _isDefault = value;

                RaisePropertyChanged(() => IsDefault);
            }
        }

        public string CertificationCaseNumber
        {
            get { return _certificationCaseNumber; }
            set
            {
                // The field is set before validation runs, so the rules and the change event both
                // see the new value.
                _certificationCaseNumber = value;

                RaiseCertificationNumberChange();

                RaisePropertyChanged(() => CertificationCaseNumber);
                this.ValidateProperty(() => CertificationCaseNumber);
            }
        }


        public override void UpdateParentErrors()
        {
            _updateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            _updateParentMessages();
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        public void RefreshEquipmentList()
        {
            RaisePropertyChanged(() => RelatedEquipment);
            RaisePropertyChanged(() => NoEquipmentAttached);
        }

        internal bool CaseNumberIsUnique()
        {
            // The parent's list includes this item itself, so a count of one means unique. Nulls
            // compare as empty strings. If the list holds "ab" and "AB", the count is 2 and the
            // rule fails.
            return _existingCertificationCaseNumbers().Count(x => (x ?? "").Equals(CertificationCaseNumber ?? "", StringComparison.InvariantCultureIgnoreCase)) <= 1;
        }

        private void RaiseCertificationNumberChange()
        {
            // An invalid number stops here without touching PreviousCertificationCaseNumber. For
            // example, "A" → "" raises nothing, and a later "B" reports ("A", "B").
            Validate();
            if (!IsValid)
            {
                return;
            }

            if (CertificationCaseNumberChanged != null)
            {
                CertificationCaseNumberChanged(PreviousCertificationCaseNumber, CertificationCaseNumber);
            }

            PreviousCertificationCaseNumber = CertificationCaseNumber;
        }

        private IEnumerable<BaseEquipmentViewModel> GetRelatedEquipment()
        {
            // Equipment that is not titrator equipment is dropped by the cast. Blank selections
            // never match. Case numbers are compared ignoring case, the same way as in the
            // uniqueness check.
            return _titratorEquipentSelectionFunction().Select(x => x as BaseTitratorEquipmentViewModel).
                Where(x => x!=null && string.IsNullOrWhiteSpace(x.SelectedCertificationCase)==false &&
                    x.SelectedCertificationCase.Equals(CertificationCaseNumber, StringComparison.InvariantCultureIgnoreCase));
        }
    }

    public class CertificationCaseItemViewModelValidatior : BaseValidator<CertificationCaseItemViewModel>
    {
        public CertificationCaseItemViewModelValidatior()
        {
            // The length rule passes blank values so that an empty number produces only the empty
            // message. The uniqueness rule reads the parent's current list through
            // CaseNumberIsUnique.
            RuleFor(x => x.CertificationCaseNumber)
                .Must((vm, p) => !string.IsNullOrWhiteSpace(p)).WithMessage("CertificationCaseNumberCannotBeEmpty")
                .Must((vm, p) => string.IsNullOrWhiteSpace(p) || !(p.Length > 15))
                    .WithMessage("CertificationCaseNumberCannotBeLongerThan15Characters")
                .Must((vm, p) => vm.CaseNumberIsUnique()).WithMessage("CertificationCaseNumberMustBeUnique");
        }
    } 
}
