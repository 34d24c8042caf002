/*
 * Validates the equipment screen with two FluentValidation rules, and both are checked only while
 * IsEditingEnabled is true. The first requires WeightSetSelectionValid to be true and reports
 * "WeightSetSelectionRequired". The second looks only at weight sets with UseWeight set and
 * requires each one's calibration due date to be today or later, reporting
 * "OutOfDateWeightSetSelected".
 */
using System;
namespace NorreRo.CLV.ViewModels
{
	public class EquipmentViewModelValidator : NorreRo.Core.Common.MiraCalBaseValidator<EquipmentViewModel>
	{
		public EquipmentViewModelValidator()
		{
			FluentValidation.DefaultValidatorOptions.WithMessage<EquipmentViewModel, bool>(FluentValidation.DefaultValidatorOptions.When<EquipmentViewModel, bool>(FluentValidation.DefaultValidatorExtensions.Equal<EquipmentViewModel, bool>(this.RuleFor<bool>((EquipmentViewModel x) => x.WeightSetSelectionValid), true, null), (EquipmentViewModel x) => x.IsEditingEnabled, FluentValidation.ApplyConditionTo.AllValidators), "WeightSetSelectionRequired");
			FluentValidation.DefaultValidatorOptions.WithMessage<EquipmentViewModel, System.Collections.ObjectModel.ObservableCollection<EquipmentViewModel.WeightSetViewModel>>(FluentValidation.DefaultValidatorOptions.When<EquipmentViewModel, System.Collections.ObjectModel.ObservableCollection<EquipmentViewModel.WeightSetViewModel>>(FluentValidation.DefaultValidatorExtensions.Must<EquipmentViewModel, System.Collections.ObjectModel.ObservableCollection<EquipmentViewModel.WeightSetViewModel>>(this.RuleFor<System.Collections.ObjectModel.ObservableCollection<EquipmentViewModel.WeightSetViewModel>>((EquipmentViewModel x) => x.AvailableWeights), delegate(System.Collections.ObjectModel.ObservableCollection<EquipmentViewModel.WeightSetViewModel> g)
			{
				// Unselected weight sets are filtered out first, so an expired set that is not in
				// use never fails the rule, and an empty selection passes.
				return System.Linq.Enumerable.All<EquipmentViewModel.WeightSetViewModel>(System.Linq.Enumerable.Where<EquipmentViewModel.WeightSetViewModel>(g, (EquipmentViewModel.WeightSetViewModel t) => t.UseWeight), delegate(EquipmentViewModel.WeightSetViewModel h)
				{
					DateTime? calibrationDue = h.CalibrationDue;
					// A missing due date becomes DateTime.MaxValue, so it always passes. A set due
					// today passes because the comparison is >=, while one due yesterday fails.
					// The time of day is dropped on both sides.
					return ((!calibrationDue.HasValue) ? DateTime.MaxValue : calibrationDue.GetValueOrDefault().Date) >= DateTime.Today.Date;
				});
			}), (EquipmentViewModel x) => x.IsEditingEnabled, FluentValidation.ApplyConditionTo.AllValidators), "OutOfDateWeightSetSelected");
		}
	}
}
