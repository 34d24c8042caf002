/*
 * Validates a method view model with FluentValidation rules. The certificate type and the
 * applicable tolerance type must both be set. For three certificate types, the current
 * certificate's device class must also be one of a few allowed class strings.
 */
using System;
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.VSC.Models;

namespace NorreRo.Vsc.ViewModels
{
    public class MethodViewModelValidator : MiraCalBaseValidator<MethodViewModel>
    {
        /// <summary>
        /// Class matching ignores case and culture, so "iiil" matches Class3L.
        /// </summary>
        private const StringComparison DefaultStringComparison = StringComparison.OrdinalIgnoreCase;
        private const string Class3 = "III";
        private const string Class3L = "IIIL";
        private const string Class3Hd = "IIIHD";
        private const string Class4 = "IIII";
        private const string ClassNa = "N/A";

        /// <summary>
        /// Initializes a new instance of the <see cref="MethodViewModelValidator"/> class.
        /// </summary>
        public MethodViewModelValidator()
        {
            RuleFor(x => x.CertificateType)
                .NotNull()
                .WithMessage("CertificateTypeRequired");

            // Each Must passes when the type is null or is not the type it checks; otherwise the
            // device class has to match. A null type is left to the NotNull rule above, so only
            // that rule's message appears. For example, NtepUs with class "IIII" passes, but with
            // "III" it fails with the United States message. Unlike the other two checks, the
            // Mexico check does not accept "N/A".
            RuleFor(x => x.CertificateType)
                .Must((vm, type) => type == null || type.Value != VehicleScaleCertificateTypes.NtepUs || vm.CurrentCertificate.Device.Class.Equals(Class3L, DefaultStringComparison)
                    || vm.CurrentCertificate.Device.Class.Equals(Class4, DefaultStringComparison) || vm.CurrentCertificate.Device.Class.Equals(ClassNa, DefaultStringComparison))
                .WithMessage("Class3LOrClass4DeviceRequiredForUnitedStates")
                .Must((vm, type) => type == null || type.Value != VehicleScaleCertificateTypes.NtepCa || vm.CurrentCertificate.Device.Class.Equals(Class3Hd, DefaultStringComparison)
                                    || vm.CurrentCertificate.Device.Class.Equals(Class4, DefaultStringComparison) || vm.CurrentCertificate.Device.Class.Equals(ClassNa, DefaultStringComparison))
                .WithMessage("Class3HDOrClass4DeviceRequiredForCanada")
                .Must((vm, type) => type == null || type.Value != VehicleScaleCertificateTypes.NomMx || vm.CurrentCertificate.Device.Class.Equals(Class3, DefaultStringComparison)
                                    || vm.CurrentCertificate.Device.Class.Equals(Class4, DefaultStringComparison))
                .WithMessage("Class3OrClass4DeviceRequiredForMexico");

            RuleFor(x => x.ApplicableToleranceType)
                .NotNull()
                .WithMessage("ApplicableToleranceTypeRequired");
        }
    }
}
