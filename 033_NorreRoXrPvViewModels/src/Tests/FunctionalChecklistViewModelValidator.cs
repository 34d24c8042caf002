/*
 * Sets FluentValidation rules for a functional checklist reading so that each listed checklist
 * answer must be filled in. All rules are registered once in the constructor, one per property,
 * each with its own message string. Because rules are independent, a form with three gaps yields
 * three separate messages.
 */
namespace NorreRo.XrPv.ViewModels.Tests
{
    using FluentValidation;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.XrPv;

    public class FunctionalChecklistViewModelValidator : XrPvReadingValidator<FunctionalChecklistViewModel, ChecklistTestViewModel>
    {
        public FunctionalChecklistViewModelValidator()
        {
            // NotNull accepts any non-null value, so these rules demand that an answer exists, not
            // that it is a passing one.
            RuleFor(x => x.BeltTrackingTest).NotNull()
                .WithMessage("BeltTrackingTestRequired");
            RuleFor(x => x.ConveyorSpeedAdjustments).NotNull()
                .WithMessage("ConveyorSpeedAdjustmentsRequired");
            RuleFor(x => x.ThroughputSpeed).NotNull()
                .WithMessage("ThroughputSpeedRequired");
            RuleFor(x => x.ProductSpacing).NotNull()
                .WithMessage("ProductSpacingRequired");

            // Each reject is checked by its own rule so the message names the one left empty.
            RuleFor(x => x.Reject1Operation).NotNull()
                .WithMessage("Reject1OperationRequired");
            RuleFor(x => x.Reject2Operation).NotNull()
                .WithMessage("Reject2OperationRequired");
            RuleFor(x => x.Reject3Operation).NotNull()
                .WithMessage("Reject3OperationRequired");
            RuleFor(x => x.Reject4Operation).NotNull()
                .WithMessage("Reject4OperationRequired");

            RuleFor(x => x.BinFullSensor).NotNull()
                .WithMessage("BinFullSensorRequired");
            RuleFor(x => x.PackSensor).NotNull()
                .WithMessage("PackSensorRequired");
            RuleFor(x => x.LowAirPressureSensor).NotNull()
                .WithMessage("LowAirPressureSensorRequired");
            RuleFor(x => x.Encoder).NotNull()
                .WithMessage("EncoderRequired");

            // Software connectivity is the last required answer.
            RuleFor(x => x.SoftwareConnectivity).NotNull()
                .WithMessage("SoftwareConnectivityRequired");
        }
    }
}
