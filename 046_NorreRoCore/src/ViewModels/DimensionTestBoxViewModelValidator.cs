/*
 * Validates a dimensioning test box's equipment record. The certificate number, issue date and
 * calibration due date are required only when the box is marked certified. The equipment number
 * must be 1 to 25 characters long and must not be reused. Uncertainty may be left empty, but if it
 * is given it must be positive.
 */
using System.Linq;
using FluentValidation;

namespace NorreRo.Core.ViewModels
{
    public class DimensionTestBoxViewModelValidator : NorreRo.Core.Common.MiraCalBaseEquipmentValidator<DimensioningTestBoxViewModel>
    {
        public DimensionTestBoxViewModelValidator()
        {
            // A null IsCertified fails here, and the rules below read it through
            // GetValueOrDefault, so null counts as not certified.
            RuleFor(x => x.IsCertified).Must((vm, p) => p.HasValue)
                .WithMessage("DimensioningIsCertifiedMustHaveValueValidation");

            RuleFor(x => x.UnitOfMeasure).Must((vm, p) => !string.IsNullOrWhiteSpace(p))
                .WithMessage("DimensioningUnitOfMeasureMustBeSelecedValidation");

            // A null number counts as empty, so it fails the length check. The uniqueness check
            // counts case-insensitive matches in the already defined equipment and allows at most
            // one, so "box1" next to an existing "BOX1" is counted twice and fails.
            RuleFor(x => x.EquipmentNumber).Must((vm, p) => (p ?? "").Length <= 25 && (p ?? "").Length >= 1)
                .WithMessage("DimensioningBoxIdRequiredValidation")
                .Must((vm, p) => vm.GetAlreadyDefinedEquipment().Count(x => (p ?? "").Equals(x.EquipmentNumber ?? "", System.StringComparison.InvariantCultureIgnoreCase)) <= 1)
                .WithMessage("DimensioningBoxIdMustBeUniqieValidation");

            // The length limit always applies, while the empty check is skipped when the box is
            // not certified.
            RuleFor(x => x.CertificateNumber).Must((vm, p) => (p ?? "").Length <= 25).WithMessage("DimensioningCertificateIDLengthValidation")
                .Must((vm, p) => (p ?? "").Length >= 1 || !vm.IsCertified.GetValueOrDefault()).WithMessage("DimensioningCertificeIDIsMandatoryValidation");

            RuleFor(x => x.DateOfIssue).Must((vm, p) => p.HasValue || !vm.IsCertified.GetValueOrDefault()).WithMessage("DimensioningDateOfIssueIsMandatoryValidation");
            RuleFor(x => x.CalibrationDue).Must((vm, p) => p.HasValue || !vm.IsCertified.GetValueOrDefault()).WithMessage("DimsnsioningCalibrationDueIsMandatoryValidation");

            // The check is strict, so 0 fails while null passes.
            RuleFor(x => x.Uncertainty).Must((vm, p) =>
            {
                if (p == null)
                {
                    return true;
                }

                return p > 0;
            }).WithMessage("DimsnsioningUncertaintyValueValidation");
        }
    }
}
