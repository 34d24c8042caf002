/*
 * Checks a method view model's smallest net weight, custom weighing accuracy and custom safety
 * factor using FluentValidation rule chains. Each check runs only when its enabling flags on the
 * model are set. Messages are either plain keys or strings built from the model's Translations
 * dictionary, with the allowed limits or default values filled in.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Utils;
using System.Collections.Generic;
using System.Linq;
using System;

namespace NorreRo.Dkd.ViewModels
{
    public class MethodViewModelValidator : MiraCalBaseValidator<MethodViewModel>
    {
        public MethodViewModelValidator()
        {
            // The smallest net weight must lie within [SmallestNetWeightMin,
            // SmallestNetWeightMax], and the AlmostEqual helpers let a value a hair outside a
            // bound still pass. The check is skipped when no weight is entered or the
            // unknown-weight option is chosen.
            RuleFor(x => x.SmallestNetWeight)
                .Must((vm, x) => x.GreaterThanOrAlmostEqual(vm.SmallestNetWeightMin) && x.LessThanOrAlmostEqual(vm.SmallestNetWeightMax))
                .When(x => x.SmallestNetWeight.HasValue && !x.UseUnknownSmallestNetWeight)
                .WithMessage("SmallestNetWeightRange");

            // These are fractions, but the entered accuracy is compared against each one times
            // 100, so the entered value is in percent: 0.005 matches an entry of 0.5.
            List<double> defaultAccuracy = new List<double> { 0.001, 0.002, 0.005, 0.01, 0.02, 0.05 };

            // Min and Max are fractions, so they are scaled by 100 before comparing them with the
            // percent value. The "%" format also multiplies by 100, so a Min of 0.001 is shown as
            // 0.1%. A null accuracy becomes -1 in the default check, which matches no default. The
            // last rule allows at most two decimals in the entered text.
            RuleFor(x => x.OtherWeighingAccuracy)
                .Must((vm, x) => vm.OtherWeighingAccuracyAsDouble.GreaterThanOrAlmostEqual(vm.OtherWeighingAccuracyMin * 100) && vm.OtherWeighingAccuracyAsDouble.LessThanOrAlmostEqual(vm.OtherWeighingAccuracyMax * 100))
                .When(x => x.UseOtherWeighingAccuracy && x.RequiredWeighingAccuracyEnabled)
                .WithMessage("{0}",
                    x => string.Format(x.Translations["RequiredWeighingAccuracyRange"], x.OtherWeighingAccuracyMin.ToString("##0.##%"), x.OtherWeighingAccuracyMax.ToString("##0.##%")))
                .Must((vm, p) => defaultAccuracy.Count(x => (x * 100).AlmostEqual(vm.OtherWeighingAccuracyAsDouble ?? -1)) == 0)
                .When(x => x.UseOtherWeighingAccuracy && x.RequiredWeighingAccuracyEnabled)
                .WithMessage("{0}", x => string.Format(x.Translations["WeighingAccuracyValueValidation"], string.Join(", ", defaultAccuracy.Select(a => a.ToString("##0.##%")))))
                .Must(x => x.GetFullDecimalCountIncludingTrailingZeroes() <= 2)
                .When(x => x.UseOtherWeighingAccuracy && x.RequiredWeighingAccuracyEnabled)
                .WithMessage("RequiredWeighingAccuracyReadability");

            // Unlike the accuracy defaults, these are matched with an exact Contains, not an
            // AlmostEqual.
            List<double> defaultSafetyFactors = new List<double> { 1, 2, 3, 5, 10 };

            // The safety factor limits are used unscaled, and at most one decimal is allowed, so
            // 2.5 passes the readability rule and 2.55 fails it.
            RuleFor(x => x.OtherSafetyFactor)
                .Must((vm, x) => vm.OtherSafetyFactorAsDouble.GreaterThanOrAlmostEqual(vm.OtherSafetyFactorMin) && vm.OtherSafetyFactorAsDouble.LessThanOrAlmostEqual(vm.OtherSafetyFactorMax))
                .When(x => x.UseOtherSafetyFactor && x.SafetyFactorEnabled)
                .WithMessage("{0}", x => string.Format(x.Translations["SafetyFactorRange"], x.OtherSafetyFactorMin, x.OtherSafetyFactorMax))
                .Must((vm, p) => !defaultSafetyFactors.Contains(vm.OtherSafetyFactorAsDouble ?? -1))
                .When(x => x.UseOtherSafetyFactor && x.SafetyFactorEnabled)
                .WithMessage("{0}", x => string.Format(x.Translations["SafetyFactorValueValidation"], string.Join(", ", defaultSafetyFactors)))
                .Must(x => x.GetFullDecimalCountIncludingTrailingZeroes() <= 1)
                .When(x => x.UseOtherSafetyFactor && x.SafetyFactorEnabled)
                .WithMessage("SafetyFactorReadability");
        }
    }
}
