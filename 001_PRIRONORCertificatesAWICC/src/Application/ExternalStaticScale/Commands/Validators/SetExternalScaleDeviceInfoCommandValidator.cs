/*
 * Validation rules for the device-info command: the manufacturer must have 1 to 30 characters and
 * the serial number 1 to 40. Readability and heaviest load must be greater than zero, while the
 * calibration date and the unit are not checked.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands.Validators
{
    using DDD.Core.Application.Validation;
    using FluentValidation;

    public class SetExternalScaleDeviceInfoCommandValidator : FluentRequestValidator<SetExternalScaleDeviceInfoCommand>
    {
        public SetExternalScaleDeviceInfoCommandValidator()
        {
            RuleFor(x => x.Manufacturer).Length(1, 30);
            RuleFor(x => x.SerialNumber).Length(1, 40);
            RuleFor(x => x.Readability).GreaterThan(0);
            RuleFor(x => x.HeaviestLoad).GreaterThan(0);
        }
    }
}
