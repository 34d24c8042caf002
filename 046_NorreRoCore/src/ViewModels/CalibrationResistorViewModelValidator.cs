/*
 * Validates calibration resistor equipment using only the base titrator equipment rules.
 */
using FluentValidation;

namespace NorreRo.Core.ViewModels
{
	public class CalibrationResistorViewModelValidator : BaseTitratorEquipmentViewModelValidator<CalibrationResistorViewModel>
	{
	}
}
