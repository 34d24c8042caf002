/*
 * Validates one reading row of an error-of-indication test with FluentValidation, each rule
 * attaching a MessageType through WithState so that a failure is flagged as an error or a warning.
 * The test load is checked against the row's own range, the instrument's capacity, the previous
 * row's load in the test's direction, and the selected weight sets. Cmv and an imported custom
 * tolerance get their own checks.
 */
using System;
using System.Linq;
using FluentValidation;
using FluentValidation.Validators;
using NorreRo.Acc.Models.Tolerance;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Acc.ViewModels.Tests
{
	public class
		ErrorOfIndicationTestViewModelReadingItemGenericValidator<T> : AccReadingValidator<T, ErrorOfIndicationTestViewModel>
		where T : ErrorOfIndicationTestViewModel.ReadingItem
	{
		public ErrorOfIndicationTestViewModelReadingItemGenericValidator()
		{
			RuleFor(x => x.TestLoad)
				.Must((x, l) =>
				{
					// A row marked not performed passes this range check whatever its load, and a
					// failure here is only a warning unless the substitution method is used.
					if (x.NotPerformed) return true;
					// (A substitution pass, whose loads may leave the range, is no ACC screen's option
					// here: its screens run as found and as left, and Options has no bit left for one.)
					if (x.Min.HasValue && !l.GreaterThanOrAlmostEqual(x.Min.Value)) return false;
					if (x.Max.HasValue && !l.LessThanOrAlmostEqual(x.Max.Value)) return false;
					return true;
				})
				.WithState(o => o.UseSubstitutionMethod ? MessageType.Error : MessageType.Warning)
				.WithMessage("TestLoadOutsideRange");

			// Unlike the range rule, this one ignores NotPerformed and always fails as an error
			// outside 0 to MaxCapacity, with near-equal values allowed at the top.
			RuleFor(x => x.TestLoad)
				.Must((vm, p) => (p >= 0 && p.LessThanOrAlmostEqual(vm.TestViewModel.MaxCapacity)))
				.WithState(_ => MessageType.Error)
				.WithMessage("TestLoadOutsideRange");

			// The Index > 0 condition keeps Readings[vm.Index - 1] from reading before the first
			// row, and CurrentValidator limits the condition to this Must alone.
			RuleFor(x => x.TestLoad)
				.Must((vm, _) => ErrorOfIndicationTestViewModelReadingItemValidator.IncrementalCheck(
					vm.TestViewModel.Readings[vm.Index - 1], vm))
				.When(vm =>
					!vm.TestViewModel.IsInitializing
					&& !vm.UseSubstitutionMethod
					&& !vm.IsSecondZero
					&& vm.Index > 0 && !vm.IsDecreasing, ApplyConditionTo.CurrentValidator)
				.WithState(_ => MessageType.Error)
				.WithMessage("TestLoadMustExceedPreviousTestLoad");

			// This is the same check with the arguments swapped, so on a decreasing run this row
			// must fall below the previous one.
			RuleFor(x => x.TestLoad)
				.Must((vm, _) => ErrorOfIndicationTestViewModelReadingItemValidator.IncrementalCheck(
					vm, vm.TestViewModel.Readings[vm.Index - 1]))
				.When(vm =>
					!vm.TestViewModel.IsInitializing
					&& !vm.UseSubstitutionMethod
					&& !vm.IsSecondZero
					&& vm.Index > 0 && vm.IsDecreasing, ApplyConditionTo.CurrentValidator)
				.WithState(_ => MessageType.Error)
				.WithMessage("TestLoadMustDeceedPreviousTestLoad");

			RuleFor(x => x.Cmv)
				.Must((x, _) => x.NotPerformed || x.CmvIsValid)
				.When(x => x.CurrentCertificate.UseCmv, ApplyConditionTo.CurrentValidator)
				.WithMessage("TestLoadCannotBeComposedWithSelectedWeightSets");

			RuleFor(x => x.TestLoad)
				.Must((vm, x) =>
				{
					// For example, selected sets with nominals 10 and 5 sum to 15, so the load
					// must convert to about 15 kg.
					var sumWeights = vm.WeightsSelectedForTest.Sum(i => i.Details.Sum(d => (double)d.Nominal));
					var ldConvert = UnitConversionInstance.WeightConverter.Convert(x, vm.UnitOfMeasure, WeightUnit.kg);

					return vm.NotPerformed || sumWeights.AlmostEqual(ldConvert);
				})
				.When(vm => vm.ShowWeightSelector, ApplyConditionTo.CurrentValidator)
				.WithState(_ => MessageType.Error)
				.WithMessage("TestLoadCannotBeComposedWithSelectedWeightSets");

			RuleFor(x => x.ToleranceComponent.ToleranceValue)
				.Must((vm, x) => x.HasValue && x > 0)
				.When(x => x.ToleranceComponent is CustomTolerance && ((CustomTolerance)x.ToleranceComponent).ToleranceAdjustedToZero,
					ApplyConditionTo.CurrentValidator)
				.WithState(_ => MessageType.Warning)
				.WithMessage("ImportedSccToleranceBelowMinimum");
		}
	}
}
