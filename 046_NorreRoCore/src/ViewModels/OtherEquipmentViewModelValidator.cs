/*
 * FluentValidation rules for other-equipment items. They set length limits on the certificate
 * number, equipment number, calibration lab and both descriptions, and they require the equipment
 * number, calibration due date, type and date of issue. They also check that the equipment number
 * is unique. Most messages come from the view model's translation properties, passed as the
 * argument of a '{0}' template.
 */
using System;
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.ArmService;

namespace NorreRo.Core.ViewModels
{
    public class OtherEquipmentViewModelValidator : MiraCalBaseEquipmentValidator<OtherEquipmentViewModel>
    {
        public OtherEquipmentViewModelValidator()
        {
			RuleFor(x => x.CertificateNumber)
                .Length(OtherEquipmentViewModel.MinCertNumberLength, OtherEquipmentViewModel.MaxCertNumberLength)
                .WithMessage("{0}", x => x.OtherEquipmentCertificateNumberLengthTranslation);

			RuleFor(x => x.EquipmentNumber)
                .NotNull().WithMessage("{0}", x => x.OtherEquipmentEquipmentNumberRequiredTranslation)
                .NotEmpty().WithMessage("{0}", x => x.OtherEquipmentEquipmentNumberRequiredTranslation)
                .Length(0, 25).WithMessage("{0}", x => x.OtherEquipmentEquipmentNumberLengthTranslation);

			RuleFor(x => x.CalibrationLab)
                .Length(0, 25).WithMessage("{0}", x => x.OtherEquipmentCalibrationLabLengthTranslation);

			RuleFor(x => x.Description1)
                .Length(0, 25).WithMessage("{0}", x => x.OtherEquipmentDescription1LengthTranslation);

			RuleFor(x => x.Description2)
                .Length(0, 25).WithMessage("{0}", x => x.OtherEquipmentDescription2LengthTranslation);

			RuleFor(x => x.CalibrationDue)
                .NotNull().WithMessage("{0}", x => x.OtherEquipmentCalibrationDueRequiredTranslation)
                .NotEmpty().WithMessage("{0}", x => x.OtherEquipmentCalibrationDueRequiredTranslation);

            RuleFor(x => x.SelectedEquipmentType)
                .NotNull()
                .NotEmpty()
                .WithMessage("{0}", x => x.OtherEquipmentTypeMustBeSelectedTranlsation);

            // Counts the items in the parent's OtherEquipment list that have the same number. When
            // this item's EquipmentType name is blank, items of any type count; otherwise only
            // items with the same type name count. A count of up to 1 passes, so if two items are
            // both numbered "A1" with the same type, each of them fails.
            RuleFor(x => x.EquipmentNumber)
                .Must((vm, x) => vm.ParentViewModel.OtherEquipment.Count(w => w.EquipmentNumber != null && w.EquipmentNumber.Equals(x) && (string.IsNullOrWhiteSpace(vm.EquipmentType) || w.EquipmentType.Equals(vm.EquipmentType))) <= 1)
                .WithMessage("{0}", x => x.OtherEquipmentEquipmentNumberUniqueTranslation);

			// A null date fails NotNull. A set date must be on or after 1 January 2000, and that
			// failure uses the fixed message key rather than a translation.
			RuleFor(x => x.DateOfIssue)
				.NotNull().WithMessage("{0}", x => x.OtherEquipmentDateOfIssueRequiredTranslation)
				.NotEmpty().WithMessage("{0}", x => x.OtherEquipmentDateOfIssueRequiredTranslation)
			 // ReSharper disable once FormatStringProblem
			 .Must(x => !x.HasValue || x.Value >= new DateTime(2000, 1, 1)).WithMessage("DateOfIssueOutOfRange");
        }
    }
}
