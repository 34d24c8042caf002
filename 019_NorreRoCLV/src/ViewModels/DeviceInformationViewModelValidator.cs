/*
 * Builds the FluentValidation rules for the device information view model in its constructor, and
 * each failing rule reports its message key. Rules inside the IsEditingEnabled block, and the
 * indicator approval number rules, run only while editing is enabled. The verification value,
 * focus, verifier, class and approval-number format rules run regardless.
 */
using FluentValidation;
using NorreRo.CLV.Models;
using System;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.ViewModels
{
    public class DeviceInformationViewModelValidator : MiraCalBaseValidator<DeviceInformationViewModel>
    {
        /// <summary>
        /// Ordinal and case-insensitive, so a vehicle scale whose class is "iiihd" passes the same
        /// way as one whose class is "IIIHD".
        /// </summary>
        private const StringComparison DefaultStringComparison = StringComparison.OrdinalIgnoreCase;

        // Regex explanation: ^(.)*-     - Any characters followed by a dash, 
        //                    [TtCc]?    - Optional T, t, C or c
        //                    [0-9]{4}   - 4 Digits
        //                    [TtCc]?$   - Optional T, t, C or c followed by ending of string
        private const string approvalNumberRegex = @"^(.)*-[TtCc]?[0-9]{4}[TtCc]?$";

        public DeviceInformationViewModelValidator()
        {
            // The range is looked up with the enum's default value. Its verification value must
            // exist and be strictly positive, so a value of zero fails.
            this.RuleFor(x => x.CurrentCertificate.Device.GetRange(default(RangeOption)).Verification)
                .Must(x => x != null && x.ActualValue > 0)
                .WithMessage("EValueGreaterThan0");
            this.RuleFor(x => x.IsFocusValid)
                .Equal(true)
                .WithMessage("AllFieldsRequireVerification");

            When(x => x.IsEditingEnabled, () =>
            {
                this.RuleFor(x => x.ApprovalNumber)
                .NotEmpty()
                .WithMessage("ApprovalNumberRequired");

                // This is a separate rule from NotEmpty, so a missing number and an overlong
                // number give different messages. The 11-character cap also limits what the format
                // regex further down can accept.
                this.RuleFor(x => x.ApprovalNumber)
                .Length(0, 11)
                .WithMessage("ApprovalNumberLength");

                this.RuleFor(x => x.IndicatorModelNumber)
                .Length(0, 30)
                .WithMessage("IndicatorModelNumberLength");

                this.RuleFor(x => x.GeoCode)
                .Length(0, 3)
                .WithMessage("GeoCodeLength");

                // GeoCode is required only for the inspection type that shows it (the initial
                // factory inspection); otherwise it may be empty but still at most 3 characters.
                this.RuleFor(x => x.GeoCode)
                .NotEmpty()
                .When(x => x.TypeOfInspection?.Value == TypeOfInspection.InitialFactory_A1);

                this.RuleFor(x => x.DeviceType)
                .NotNull()
                .WithMessage("DeviceTypeRequired");

                this.RuleFor(x => x.DeviceSubType)
                .NotNull()
                .WithMessage("DeviceSubTypeRequired");

                this.RuleFor(x => x.DeviceType)
                    .Must((vm, type) =>
                    {
                        // Only vehicle scales are restricted. A null type passes here and is
                        // reported by the NotNull rule above instead.
                        if (type != null && type.Value == DeviceType.VehicleScales_9)
                        {
                            return string.Equals(vm.CurrentCertificate.Device.Class, "IIIHD", DefaultStringComparison) ||
                                   string.Equals(vm.CurrentCertificate.Device.Class, "IIII", DefaultStringComparison) ||
                                   string.Equals(vm.CurrentCertificate.Device.Class, "N/A", DefaultStringComparison);
                        }
                        return true;
                    })
                    .WithMessage("Class3HDOrClass4DeviceRequiredForCanada");

                this.RuleFor(x => x.DeviceType)
                    .Must((vm, type) =>
                    {
                        if (type != null && type.Value == DeviceType.VehicleScales_9)
                        {
                            // Vehicle scales need exactly one range, so zero ranges and two ranges
                            // both fail.
                            return vm.CurrentCertificate.Device.Ranges.Count == 1;
                        }
                        return true;
                    })
                    .WithMessage("CanadaSingleRangeRequirement");
			}); 

            // This rule sits outside the editing block, so a stored number is format-checked even
            // when editing is off, and an empty one is skipped. For example, "AB-T1234C" matches,
            // while "AB-12345" fails because a fifth digit cannot follow the four.
            this.RuleFor(x => x.ApprovalNumber)
                .Matches(approvalNumberRegex)
                .When(x => !string.IsNullOrEmpty(x.ApprovalNumber))
                .WithMessage("ApprovalNumberRegex");

            this.RuleFor(x => x.CurrentCertificate.VerifierId)
                .NotEmpty()
                .WithMessage("VerifierIdNotEmpty");

            this.RuleFor(x => x.CurrentCertificate.Device.Class)
                .NotEmpty()
                .WithMessage("ClassNotEmpty");

            // The indicator approval number is optional. Neither rule requires it, and both apply
            // only while editing is enabled.
            this.RuleFor(x => x.IndicatorApprovalNumber)
                .Length(0, 11)
                .When(y => y.IsEditingEnabled)
                .WithMessage("IndicatorApprovalNumberLength");

            this.RuleFor(x => x.IndicatorApprovalNumber)
                .Matches(approvalNumberRegex)
                .When(y => y.IsEditingEnabled && !string.IsNullOrEmpty(y.IndicatorApprovalNumber))
                .WithMessage("IndicatorApprovalNumberRegex");
        }
    }
}
