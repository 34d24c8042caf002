/*
 * Checks the selection: an overdue calibration on any selected equipment only raises a warning,
 * while an empty selection fails without that warning state.
 */
namespace NorreRo.Dimensioning.ViewModel.EquipmentSelection
{
	using FluentValidation;
	using NorreRo.Core.Common;
	using NorreRo.Core.Models;

	public class TestEquipmentSelectionViewModelValidator : BaseValidator<TestEquipmentSelectionViewModel>
	{
		public TestEquipmentSelectionViewModelValidator()
		{
			this.RuleFor(x => x.IsAnySelectedEquipmentOverDue)
				.Equal(false)
				.WithState(x => MessageType.Warning)
				.WithMessage("SomeEquipmentCalibrationDueValidation");

			this.RuleFor(x => x.IsAnyEquipmentSelected)
				.Equal(true)
				.WithMessage("AtLeastOneBoxMustBeSelectedValidation");
		}
	}
}
