/*
 * Adds FluentValidation rules for a temperature calibration kit on top of the shared equipment
 * rules. These cover 25-character limits on the text fields, required issue and due dates, exactly
 * MaxDetailsCount details, and an equipment number held by at most one thermometer in the parent.
 */
using System;
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.Core.ViewModels.TemperatureCalibrationKit
{
    public class TemperatureCalibrationKitViewModelValidator : MiraCalBaseEquipmentValidator<TemperatureCalibrationKitViewModel>
    {
        public TemperatureCalibrationKitViewModelValidator()
        {
            // Length(0, 25) lets null and empty pass, so this field is optional but capped at 25
            // characters.
            RuleFor(x => x.CertificateNumber)
                .Length(0, 25)
                .WithMessage("TemperatureCalibrationKitCertificateNumberLength");

            // NotNull and NotEmpty report the same key, so a missing number and a blank or
            // whitespace one give the same message.
            RuleFor(x => x.EquipmentNumber)
                .NotNull()
                .WithMessage("TemperatureCalibrationKitEquipmentNumberRequired")
                .NotEmpty()
                .WithMessage("TemperatureCalibrationKitEquipmentNumberRequired")
                .Length(0, 25)
                .WithMessage("TemperatureCalibrationKitEquipmentNumberLength");

            RuleFor(x => x.CalibrationLab)
                .Length(0, 25)
                .WithMessage("TemperatureCalibrationKitCalibrationLabLength");

            RuleFor(x => x.Description1)
                .Length(0, 25)
                .WithMessage("TemperatureCalibrationKitDescription1Length");

            RuleFor(x => x.Description2)
                .Length(0, 25)
                .WithMessage("TemperatureCalibrationKitDescription2Length");

            // The Must check lets null through because NotNull already reports it, and it fails
            // any date earlier than the cutoff in the rule.
            RuleFor(x => x.DateOfIssue)
                .NotNull()
                .WithMessage("TemperatureCalibrationKitDateOfIssueRequired")
                .NotEmpty()
                .WithMessage("TemperatureCalibrationKitDateOfIssueRequired")
                .Must (x => x == null || x >= new DateTime(2000, 01, 01))
                .WithMessage("DateOfIssueOutOfRange");

            RuleFor(x => x.CalibrationDue)
                .NotNull()
                .WithMessage("TemperatureCalibrationKitCalibrationDueRequired")
                .NotEmpty()
                .WithMessage("TemperatureCalibrationKitCalibrationDueRequired");
            
            // Both more and fewer than MaxDetailsCount details fail.
            RuleFor(x => x.Details)
                .Must ((vm,x) => x.Count == TemperatureCalibrationKitViewModel.MaxDetailsCount)
                .WithMessage("TemperatureCalibrationKitMustHave3Details");

            // The count includes this kit if it sits in the parent's Thermometers, so a number
            // used once passes and a second kit with it fails. String.Equals is ordinal and
            // case-sensitive, so "A1" and "a1" count as different.
            RuleFor(x => x.EquipmentNumber).Must((vm, x) => vm.ParentViewModel.Thermometers.Count(w => w.EquipmentNumber != null && w.EquipmentNumber.Equals(x)) <= 1).WithMessage("EquipmentNumberUnique");
        }
    }
}
