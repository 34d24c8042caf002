/*
 * Validates a weighing performance test view model with FluentValidation rules registered in the
 * constructor. Range rules read their bounds from the same view model, so limits travel with the
 * data. Flags such as PerformDecreasingTest and UseSubstitutionMethod switch dependent rules on.
 * Reading-order rules attach a Warning state to their failures.
 */
using System;
using System.Linq;
using FluentValidation;
using NorreRo.AlroLia.Common;
using NorreRo.Core.Models;


namespace NorreRo.AlroLia.ViewModels.Tests
{
    /// <summary>
    /// All validation rules for the weighing performance test.
    /// 
    /// http://fluentvalidation.codeplex.com/wikipage?title=Usage%20Guide
    /// </summary>
    public class WeighingPerformanceTestViewModelValidator :
        AlroLiaTestValidator<WeighingPerformanceTestViewModel>
    {
        #region Constructor

        public WeighingPerformanceTestViewModelValidator()
        {
            RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("AllFieldsRequireVerification");
            // Bounds are inclusive: with a minimum of 5 and a maximum of 15, both 5 and 15 pass
            // and 16 fails.
            RuleFor(x => x.IncreasingTestPoints).Must((vm, value) => value >= vm.MinIncreasingTestPoints && value <= vm.MaxIncreasingTestPoints)
                .WithMessage("IncreasingTestPointsBetween5And15");
            RuleFor(x => x.DecreasingTestPoints).Must((vm, value) => value >= vm.MinDecreasingTestPoints && value <= vm.MaxDecreasingTestPoints)
            .When(x => x.PerformDecreasingTest).WithMessage("DecreasingTestPointsBetween3And5");
            RuleFor(x => x.SUBLoadsValue).Must((vm, value) => value >= vm.MinimumSUBLoads && value <= vm.MaximumSUBLoads)
                .When(y => y.UseSubstitutionMethod).WithMessage("NumSubLoads");
            // NotEmpty fails on null or the type's default value, which the range rule above may
            // not catch.
            RuleFor(x => x.SUBLoadsValue).NotEmpty().When(y => y.UseSubstitutionMethod).WithMessage("NumSubLoadsNotNull");

            //Values in the increasing and decreasing datagrids should only be in ascending and descending order respectively.
            RuleFor(x => x.IncreasingReadings).Must((vm, p) =>
            {
                // Substitution skips the ascending check for increasing readings only; the
                // decreasing rule has no such skip.
                if (vm.UseSubstitutionMethod)
                    return true;
                var ordered = p.OrderBy(x => x.TestLoad);
                // OrderBy is stable, so equal loads pass in any order. Loads 10, 20, 15 sort to
                // 10, 15, 20, which differs, so the rule fails. An empty list passes.
                return p.SequenceEqual(ordered);
            }).WithState(x => MessageType.Warning).WithMessage("TestLoadsMustBeInAscendingOrder");
            RuleFor(x => x.DecreasingReadings).Must((vm, p) =>
            {
                var ordered = p.OrderByDescending(x => x.TestLoad);
                return p.SequenceEqual(ordered);
            }).WithState(x => MessageType.Warning).WithMessage("TestLoadsMustBeInDescendingOrder");

            // This rule runs only when UseSubstitutionMethod is set, and it fails when no
            // substitution method is chosen.
            RuleFor(x => x.SubstitutionMethod)
                 .Must((vm, m) =>
                 {
                     return vm.SubstitutionMethod != null;
                 })
                 .When(x => x.UseSubstitutionMethod).WithMessage("SubstitutionRequiredWeighingPerformance");

        }
        #endregion
    }
}
