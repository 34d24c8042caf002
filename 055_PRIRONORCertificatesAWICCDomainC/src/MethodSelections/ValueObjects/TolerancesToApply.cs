using System;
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
            var oiml = selected.All(t => t is TolerancesToApplyType.OimlInitial or TolerancesToApplyType.OimlInService);
            const string property = nameof(TolerancesToApply);

            return ValidationStateBuilder.Pure()
                .AppendErrorIf(selected.Count == 0, MethodSelectionErrors.ToleranceSelectionRequired(property))
                .AppendErrorIf(selected.Count > 1, MethodSelectionErrors.TolerancesSingleSelectionAllowed(property))
                .AppendErrorIf(legal && !oiml, MethodSelectionErrors.LegalVerificationCertificationToleranceSelectionInvalid(property))
                .AppendErrorIf(mid && !oiml, MethodSelectionErrors.OIMLRequiredWhenMIDIsChecked(property))
                .AppendErrorIf(mid && !legal, MethodSelectionErrors.LegalServiceRequiredForMIDSelection(property))
                .Bind(() => selected.Count == 1
                    ? toleranceService.CheckIfToleranceFitsOnDevice(selected[0].ToString())
                    : ValidationStateBuilder.Pure())
                .Map(() => new TolerancesToApply(essence, legalServices, mid,
                    essence.OimlInitial.Locked && essence.OimlInService.Locked));
        }
    }
}
