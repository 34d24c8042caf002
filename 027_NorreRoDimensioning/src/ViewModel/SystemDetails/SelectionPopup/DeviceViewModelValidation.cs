/*
 * Validates a device wrapper by attaching four rules to its Selected property. For a selected
 * device with configuration validation on, a missing configuration is an error. Differences from
 * the reference configuration in readability, dimensioner type or unit of measure are warnings.
 * The warning rules pass when the configuration is empty, so a missing configuration raises only
 * the error.
 */
using System;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Models;

namespace NorreRo.Dimensioning.ViewModel.SystemDetails.SelectionPopup
{
    public class DeviceViewModelValidation : BaseValidator<DeviceViewModel>
    {
        #region constructors

        /// <summary>
        /// Each rule passes at once when the device is unselected or validation is off, so
        /// additional devices never produce these messages. Dimensioner types match when both are
        /// null or when they are equal ignoring case ("TypeA" vs "typea"). A null reference type
        /// with a non-null device type is a mismatch. The error formats the translated template
        /// with the serial number, while the warnings carry fixed message strings.
        /// </summary>
        public DeviceViewModelValidation()
        {
            // Selected device without dimensioning configuration (missing)
            RuleFor(x => x.Selected)
                .Must((vm, p) =>
                    !vm.Selected || !vm.PerformConfigurationValidation || !vm.DeviceDimensioningConfiguration.IsEmpty)
                .WithState(x => MessageType.Error)
                .WithMessage("{0}", x => string.Format(x.Translations["ConfigurationIsMissingValidation"],
                    x.SerialNumber));

            // unmatched readability
            RuleFor(x => x.Selected)
                .Must(
                    (vm, p) =>
                        !vm.Selected || !vm.PerformConfigurationValidation ||
                        vm.DeviceDimensioningConfiguration.IsEmpty ||
                        vm.ReferenceConfiguration.Readability.Equals(vm.DeviceDimensioningConfiguration.Readability))
                .WithState(x => MessageType.Warning)
                .WithMessage("DimensioningConfigurationReadabilityValidation");

            // unmatched dimensioners Types
            RuleFor(x => x.Selected)
                .Must((vm, p) => !vm.Selected || !vm.PerformConfigurationValidation ||
                                 vm.DeviceDimensioningConfiguration.IsEmpty ||
                                 ((vm.ReferenceConfiguration.DimensionerType == null &&
                                   vm.DeviceDimensioningConfiguration.DimensionerType == null) ||
                                  (vm.ReferenceConfiguration.DimensionerType != null &&
                                   vm.ReferenceConfiguration.DimensionerType.Equals(
                                       vm.DeviceDimensioningConfiguration.DimensionerType,
                                       StringComparison.InvariantCultureIgnoreCase))))
                .WithState(x => MessageType.Warning)
                .WithMessage("DimensionerConfigurationTypeValidation");

            // unmatched units of measure
            RuleFor(x => x.Selected)
                .Must(
                    (vm, p) =>
                        !vm.Selected || !vm.PerformConfigurationValidation ||
                        vm.DeviceDimensioningConfiguration.IsEmpty ||
                        vm.ReferenceConfiguration.UnitOfMeasure.Equals(vm.DeviceDimensioningConfiguration.UnitOfMeasure,
                            StringComparison.InvariantCultureIgnoreCase))
                .WithState(x => MessageType.Warning)
                .WithMessage("DimensionerConfigurationUnitOfMeasureValidation");
        }

        #endregion constructors
    }
}
