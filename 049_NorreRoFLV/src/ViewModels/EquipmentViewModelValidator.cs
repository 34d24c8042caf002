namespace NorreRo.FLV.ViewModels {
    using FluentValidation;
    using PRIRONOR.Certificates.Common.Utils;
    using Severity = PRIRONOR.Certificates.Common.Utils.Severity;
    using NorreRo.Core.Common;
    using System;
    using System.Linq;

    public class EquipmentViewModelValidator : MiraCalBaseValidator<EquipmentViewModel> {
        public EquipmentViewModelValidator() {
            // Checked only while editing is enabled, so a read-only screen never fails on this
            // flag.
            RuleFor(x => x.WeightSetSelectionValid)
                .Equal(true)
                .When(x => x.IsEditingEnabled)
                .WithMessage("WeightSetSelectionRequired");

            RuleFor(x => x.AvailableWeights)
                .Must(x => x.Where(y => y.UseWeight).All(y => y.Class.Equals("E2", StringComparison.InvariantCulture) || y.Class.Equals("Seuil", StringComparison.InvariantCulture)))
                .When(x => x.ShouldValidateWeightCapacity && x.CurrentCertificate.Device.Class != null && x.CurrentCertificate.Device.Class.Equals("I", StringComparison.InvariantCulture))
                .WithMessage("Class1Selection");

            // Class II devices also accept F1. Both class checks match the exact, case-sensitive
            // text "I" or "II", and a null device class skips them.
            RuleFor(x => x.AvailableWeights)
                .Must(x => x.Where(y => y.UseWeight).All(y => y.Class.Equals("E2", StringComparison.InvariantCulture) || y.Class.Equals("F1", StringComparison.InvariantCulture) || y.Class.Equals("Seuil", StringComparison.InvariantCulture)))
                .When(x => x.ShouldValidateWeightCapacity && x.CurrentCertificate.Device.Class != null && x.CurrentCertificate.Device.Class.Equals("II", StringComparison.InvariantCulture))
                .WithMessage("Class2Selection");

            // Two Equal checks on one property. The first condition covers only the first check
            // (error below 1 ton), and CurrentValidator limits the second condition to the second
            // check (Warning1ton at or above 1 ton), so at most one of them fires.
            RuleFor(x => x.EnoughWeightSelected)
                .Equal(true)
                .When(x => x.ShouldValidateWeightCapacity && !x.CapacityAbove1Ton)
                .WithState(state => Severity.Error)
                .WithMessage("NotEnoughWeightError")
                .Equal(true)
                .When(x => x.ShouldValidateWeightCapacity && x.CapacityAbove1Ton, ApplyConditionTo.CurrentValidator)
                .WithState(state => Severity.Warning1ton)
                .WithMessage("NotEnoughWeightWarning1ton");
        }
    }
}
