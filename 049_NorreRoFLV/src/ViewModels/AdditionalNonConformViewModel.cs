/*
 * Holds the view models for extra non-conformity entries and the validation for each entry and for
 * the list that owns them. Each entry is built with its owning list view model, registers that
 * list with AddIsValidListener, and reads the list's Types items and editing flag. LoadNonConform
 * and GetNonConform move Description, Status and Type to and from the certificate model. Number is
 * in neither direction, but the entry validator uses it to decide whether the three fields are
 * required.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.FLV.ViewModels
{
    /// <summary>
    /// When editing is enabled, IsFocusValid must be true, or the list gets the
    /// "AllFieldsRequireVerification" message.
    /// </summary>
    public class AdditionalNonConformsViewModelValidator : MiraCalBaseValidator<AdditionalNonConformsViewModel>
    {
        public AdditionalNonConformsViewModelValidator()
        {
            RuleFor(x => x.IsFocusValid)
                .Equal(true)
                .When(x => x.IsEditingEnabled)
                .WithMessage("AllFieldsRequireVerification");
        }
    }

    public class AdditionalNonConformViewModel :BaseValidatingViewModel
    {
        /// <summary>
        /// Set only by the parent constructor. The Type setter, LoadNonConform and IsEditingEnabled
        /// all read it, so those members need an instance built with a parent.
        /// </summary>
        private readonly AdditionalNonConformsViewModel _parent;

        public AdditionalNonConformViewModel() { }
        public AdditionalNonConformViewModel(AdditionalNonConformsViewModel vm)
        {
            _parent = vm;
            AddIsValidListener(vm);
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; RaisePropertyChanged(nameof(Description)); }
        }

        private int _number;
        public int Number
        {
            get { return _number; }
            set { _number = value; RaisePropertyChanged(nameof(Number)); }
        }

        private string _status;
        public string Status
        {
            get { return _status; }
            set { _status = value; RaisePropertyChanged(nameof(Status)); }
        }

        private PRIRONOR.Certificates.Common.Models.EnumListItem<PRIRONOR.Certificates.FLV.Models.AdditionalNonConformType> _type;
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PRIRONOR.Certificates.FLV.Models.AdditionalNonConformType> Type
        {
            get { return _type; }
            // Assigning Type also updates the warning. It is added when the value equals the
            // parent's Types item whose Value is Outside920412, and removed otherwise.
            set
            {
                _type = value;
                if (_type == _parent.Types.FirstOrDefault(x => x.Value == PRIRONOR.Certificates.FLV.Models.AdditionalNonConformType.Outside920412))
                    AddWarning(nameof(MessageResources.NonConformityWarning));
                else
                    RemoveMessage(nameof(MessageResources.NonConformityWarning));
                RaisePropertyChanged(nameof(Type));
            }
        }

        public void LoadNonConform(PRIRONOR.Certificates.FLV.Models.AdditionalNonConform nonConform)
        {
            Description = nonConform.Description;
            Status = nonConform.Status;
            // Resolves the stored enum to the parent's own Types item, so the setter's comparison
            // can match that same item. Going through the property also refreshes the warning.
            Type = _parent.Types.FirstOrDefault(eli => eli.Value == nonConform.Type);
        }

        public PRIRONOR.Certificates.FLV.Models.AdditionalNonConform GetNonConform()
        {
            // An unset Type is written as a null value.
            return new PRIRONOR.Certificates.FLV.Models.AdditionalNonConform {
                Description = Description,
                Status = Status,
                Type = Type?.Value
            };
        }

        /// <summary>
        /// Both update hooks only raise a change for Messages, so bound views re-read the entry's
        /// messages.
        /// </summary>
        public override void UpdateParentErrors()
        {
            RaisePropertyChanged(nameof(Messages));
        }

        public override void UpdateParentMessages()
        {
            RaisePropertyChanged(nameof(Messages));
        }

        public override IEnumerable<NorreRo.Core.Models.Message> GetChildMessages()
        {
            return Enumerable.Empty<NorreRo.Core.Models.Message>();
        }

        public bool IsEdited
        {
            // True only when Description and Status are non-empty and a Type is chosen.
            get { return !string.IsNullOrEmpty(Description) && !string.IsNullOrEmpty(Status) && Type != null; }
        }

        private bool isEditingenabled;
        public bool IsEditingEnabled
        {
            // The setter stores only the entry's own flag. Reads return true only when the parent
            // also has editing enabled.
            get { return _parent.IsEditingEnabled && isEditingenabled; }
            set { isEditingenabled = value; }
        }
    }

    public class AdditionalNonConformViewModelValidator : BaseValidator<AdditionalNonConformViewModel>
    {
        public AdditionalNonConformViewModelValidator()
        {
            // All three fields are required only for entries whose Number is positive. For
            // example, Number 0 skips every check, while Number 2 with an empty Status yields
            // "StatusRequired".
            RuleFor(x => x.Description).NotEmpty().Unless(x => x.Number <= 0).WithMessage("DescriptionRequired");
            RuleFor(x => x.Status).NotEmpty().Unless(x => x.Number <= 0).WithMessage("StatusRequired");
            RuleFor(x => x.Type).NotEmpty().Unless(x => x.Number <= 0).WithMessage("TypeRequired");
        }
    }
}
