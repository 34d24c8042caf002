/*
 * Validates the device screen's view model through FluentValidation rules built once in the
 * constructor, each rule reporting a translation key as its message. Rules come in three groups:
 * core checks on focus, resolution, display mode and temperature limits; length limits on terminal
 * identifiers; and one capability flag. The view model supplies both the values and their allowed
 * bounds, so the limits can change per device without changing these rules.
 */
using System;
using FluentValidation;
using NorreRo.Core.Resources;
using NorreRo.Core.Common;
using System.Resources;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.ViewModels
{
    public class DeviceViewModelValidator : MiraCalBaseValidator<DeviceViewModel>
    {
        public DeviceViewModelValidator()
        {
            // Core
            RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("TemperatureFieldsRequireVerification");
            // The high-resolution value must lie between 1e-8 and the device readability, both
            // ends compared with a small tolerance. For example, with readability 0.01, a value of
            // 0.001 passes and 0.1 fails.
            RuleFor(x => x.HighResolutionStringValue).Must((vm, x) => vm.HighResolutionValue.LessThanOrAlmostEqual(vm.CurrentCertificate.Device.GetReadability())
                && vm.HighResolutionValue.GreaterThanOrAlmostEqual(Math.Pow(10, -8))).When(x => x.UseHighResolution).WithMessage("HighResolutionLessThanFinestRange");
            RuleFor(x => x.HighResolutionStringValue).NotNull().When(x => x.UseHighResolution).WithMessage("HighResolutionValueRequired");
            // The same "at least one mode" check is attached to three properties, so the
            // DisplayModeRequired message appears against each of the mode fields.
            RuleFor(x => x.UseHighResolution).Must((x, val) => x.UseHighResolution || x.IsNormal || x.IsChangeover).WithMessage("DisplayModeRequired"); // I know this has to do with the display mode, but they wanted the fields checked in a specific order.
            RuleFor(x => x.IsNormal).Must((x, val) => x.UseHighResolution || x.IsNormal || x.IsChangeover).WithMessage("DisplayModeRequired");
            // The changeover check runs only when changeover is enabled, so a device without
            // changeover is checked on the other two modes only.
            RuleFor(x => x.IsChangeover).Must((x, val) => x.UseHighResolution || x.IsNormal || x.IsChangeover).When(x => x.IsChangeoverEnabled).WithMessage("DisplayModeRequired");
            // Each of the three temperature checks is inclusive at both ends, so a value equal to
            // its minimum or maximum passes.
            RuleFor(x => x.TemperatureCoefficient).Must((x, coef) => coef >= x.MinTemperatureCoefficient && coef <= x.MaxTemperatureCoefficient).WithMessage("TemperatureCoefficientOutsideRange");
            RuleFor(x => x.StartingTemperature).Must((x, coef) => coef >= x.MinTemperature && coef <= x.MaxTemperature).WithMessage("StartingTemperatureOutsideRange");
            RuleFor(x => x.TemperatureRange).Must((x, coef) => coef >= x.MinTemperatureRange && coef <= x.MaxTemperatureRange).WithMessage("TemperatureRangeOutsideRange");
            // Metier
            RuleFor(x => x.TerminalAssetNumber).Length(0, 20).WithMessage("TerminalAssetNumberLength");
            // An empty string passes these length limits; only values longer than 20 characters
            // fail.
            RuleFor(x => x.TerminalModel).Length(0, 20).WithMessage("TerminalModelLength");
            RuleFor(x => x.TerminalSerialNumber).Length(0, 20).WithMessage("TerminalSerialNumberLength");
            // Dkd
            RuleFor(x => x.IsDeviceGreaterThanBestMeasurementCapability).Equal(false).WithMessage("DeviceGreaterThanMestMeasurementCapability");
        }
    }
}
