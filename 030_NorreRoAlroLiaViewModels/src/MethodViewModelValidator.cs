/*
 * Declares FluentValidation rules for the method screen. Both selections are required. A
 * Reverification certificate type also needs a device class of I, II, III or IIII and an
 * instrument that is not multi-interval.
 */
using System;
using FluentValidation;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.ALROLIA.Models;
using NorreRo.Core.Common;

namespace NorreRo.AlroLia.ViewModels
{
    public class MethodViewModelValidator : MiraCalBaseValidator<MethodViewModel>
    {
        private const StringComparison DefaultStringComparison = StringComparison.OrdinalIgnoreCase;
        /// <summary>
        /// The class names are compared case-insensitively, so "iii" passes and "IV" fails.
        /// </summary>
        private const string Class1 = "I";
        private const string Class2 = "II";
        private const string Class3 = "III";
        private const string Class4 = "IIII";

        public MethodViewModelValidator()
        {
            RuleFor(x => x.CertificateType).NotNull().WithMessage("CertificateTypeRequired");
            // A null type passes here, so a missing selection is reported only by the NotNull rule
            // above.
            RuleFor(x => x.CertificateType).Must(
                (vm, type) =>
                    type == null || type.Value != VehicleScaleCertificateTypes.Reverification ||
                    vm.CurrentCertificate.Device.Class.Equals(Class1, DefaultStringComparison) ||
                    vm.CurrentCertificate.Device.Class.Equals(Class2, DefaultStringComparison) ||
                    vm.CurrentCertificate.Device.Class.Equals(Class3, DefaultStringComparison) ||
                    vm.CurrentCertificate.Device.Class.Equals(Class4, DefaultStringComparison)).WithMessage("Class1OrClass2OrClass3OrClass4DeviceRequiredForOIML");
            RuleFor(x => x.ApplicableToleranceType).NotNull().WithMessage("ApplicableToleranceTypeRequired");
            // Like the class rule, checks Reverification (the OIML type) only and passes when no
            // type is chosen: a multi-interval multi-division instrument fails there.
            RuleFor(x => x.CertificateType).Must(
                (vm, type) =>
                    type == null || type.Value != VehicleScaleCertificateTypes.Reverification ||
                    vm.CurrentCertificate.Device.InstrumentType != RangeType.MultiInterval
                ).WithMessage("OIMLMultiIntervalNotAllowed");
        }
    }
}
