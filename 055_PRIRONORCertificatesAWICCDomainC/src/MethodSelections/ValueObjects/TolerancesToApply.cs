using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValidationErrors;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects
{
    /// <summary>
    /// The one tolerance applied: exactly one choice, an OIML one with a legal service or MID,
    /// MID only with a legal service, and one for which the device has tolerances.
    /// </summary>
    public sealed class TolerancesToApply : TolerancesToApplyEssence
    {
        private TolerancesToApply() { }

        private TolerancesToApply(TolerancesToApplyEssence essence, LegalServicesEssence legalServices, bool mid, bool hasNoEValue)
            : base(essence.Selection, legalServices.LegalVerification, legalServices.LegalCertification, mid, hasNoEValue) { }

        public static Result<TolerancesToApply, IValidationState> Create(TolerancesToApplyEssence essence,
            LegalServicesEssence legalServices, bool mid, IAwiccToleranceService toleranceService,
            DeviceSettingsReadModel deviceSettings)
        {
            if (essence == null) throw new ArgumentNullException(nameof(essence));
            if (legalServices == null) throw new ArgumentNullException(nameof(legalServices));
            if (toleranceService == null) throw new ArgumentNullException(nameof(toleranceService));

            var selected = essence.Selected.ToList();
            var legal = legalServices.LegalVerification || legalServices.LegalCertification;
            var notOiml = selected.Where(t => t is not (TolerancesToApplyType.OimlInitial or TolerancesToApplyType.OimlInService)).ToList();
            // Each error names the screen's choices it is about (the screen shows an error by its choice's name).
            IEnumerable<ValidationError> On(bool condition, IEnumerable<TolerancesToApplyType> choices, Func<string, ValidationError> error) =>
                condition ? choices.Select(choice => error(choice.ToString())) : Enumerable.Empty<ValidationError>();

            return ValidationStateBuilder.Pure()
                .AppendErrors(On(selected.Count == 0, Enum.GetValues<TolerancesToApplyType>(), MethodSelectionErrors.ToleranceSelectionRequired))
                .AppendErrors(On(selected.Count > 1, selected, MethodSelectionErrors.TolerancesSingleSelectionAllowed))
                .AppendErrors(On(legal, notOiml, MethodSelectionErrors.LegalVerificationCertificationToleranceSelectionInvalid))
                .AppendErrors(On(mid, notOiml, MethodSelectionErrors.OIMLRequiredWhenMIDIsChecked))
                .AppendErrorIf(mid && !legal, MethodSelectionErrors.LegalServiceRequiredForMIDSelection(nameof(LegalServicesEssence.LegalVerification)))
                .AppendErrorIf(mid && !legal, MethodSelectionErrors.LegalServiceRequiredForMIDSelection(nameof(LegalServicesEssence.LegalCertification)))
                .Bind(() => selected.Count == 1
                    ? toleranceService.CheckIfToleranceFitsOnDevice(selected[0].ToString())
                    : ValidationStateBuilder.Pure())
                .Map(() => new TolerancesToApply(essence, legalServices, mid,
                    essence.OimlInitial.Locked && essence.OimlInService.Locked));
        }
    }
}
