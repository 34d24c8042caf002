/*
 * A validator for MvSensorResistor entries that adds no rules of its own, so only the base
 * titrator-equipment rules apply.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.ArmService;

namespace NorreRo.Core.ViewModels
{
    public class MvSensorResistorViewModelValidator : BaseTitratorEquipmentViewModelValidator<MvSensorResistorViewModel>
    {
        public MvSensorResistorViewModelValidator()
        {
        }
    }
}
