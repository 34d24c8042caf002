/*
 * Sets the device screen's validation rules: the three terminal fields may be at most 20
 * characters long, and a place of calibration must be given.
 */
using NorreRo.Core.Common;
using FluentValidation;

namespace NorreRo.Usp.ViewModels
{
    public class DeviceViewModelValidator : MiraCalBaseValidator<DeviceViewModel>
    {
        public DeviceViewModelValidator()
        {
            // The strings passed to WithMessage are message keys, not display text.
            RuleFor(x => x.TerminalAssetNumber).Length(0, 20)
                .WithMessage("TerminalAssetNumberLength");

            RuleFor(x => x.TerminalModel).Length(0, 20)
                .WithMessage("TerminalModelLength");


            RuleFor(x => x.TerminalSerialNumber).Length(0, 20)
                .WithMessage("TerminalSerialNumberLength");

            // Relies on PlaceOfCalibrationValid, which is set during initialization from building,
            // floor and room.
            RuleFor(x => x.PlaceOfCalibrationValid).Equal(true)
                .WithMessage("PlaceOfCalibrationRequired");            
        }
    }
}
