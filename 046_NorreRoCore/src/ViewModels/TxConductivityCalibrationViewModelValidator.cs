/*
 * Adds no rules of its own, so only the base equipment rules apply.
 */
using NorreRo.Core.Common;

using FluentValidation;

namespace NorreRo.Core.ViewModels
{
    public class TxConductivityCalibrationViewModelValidator : BaseTitratorEquipmentViewModelValidator<TxConductivityCalibrationViewModel>
    {
    }
}
