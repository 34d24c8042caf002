/*
 * Validates the results screen before it can be saved. Most rules apply only when the matching
 * input is visible on the screen, and the visibility flags come from ResultsViewModel. The sticker
 * serial number is checked by one custom rule that runs its checks in a fixed order. That rule
 * returns only the first failure it finds, so the user sees one serial number message at a time.
 * Expected lengths and the A and B values come from StickerSerialNumberValidationUtils, and they
 * depend on inspection type, conformity, next inspection date and sticker size.
 */
using System;
using System.Linq;
using FluentValidation;
using FluentValidation.Results;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Utils;
using Severity = PRIRONOR.Certificates.Common.Utils.Severity;

namespace NorreRo.FLV.ViewModels
{
    public partial class ResultsViewModel
    {
        /// <summary>
        /// Built once with all its rules in the constructor, and reads its values from the
        /// ResultsViewModel it validates.
        /// </summary>
        public class ResultsViewModelValidator : MiraCalBaseValidator<ResultsViewModel>
        {
            public ResultsViewModelValidator()
            {
                RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("AllFieldsRequireVerification");
                // Tells of any non-conforming result; a warning, as a non-conforming device still
                // gets its red sticker.
                RuleFor(x => x.IsConform).Equal(true).WithState(x => Severity.Warning).WithMessage("DeviceCannotBeUsed");
                // The comment may be empty and may hold at most 200 characters.
                RuleFor(x => x.CommentsSection).Length(0, 200).WithMessage("CommentsLen");
                // A seal count is required only while its input is visible.
                RuleFor(x => x.SealPlasticMetal).Must(x => x.HasValue).When(x => x.IsSealPlasticMetalVisible).WithMessage("SealPlasticMetalRequired");
                // The range check runs only once a value exists, so an empty field gets just the
                // "required" message. Both ends are inclusive: 0 and 99 pass, 100 fails.
                RuleFor(x => x.SealPlasticMetal).Must(x => x >= 0 && x <= 99).When(x => x.SealPlasticMetal.HasValue && x.IsSealPlasticMetalVisible).WithMessage("SealPlasticMetalRange");
                RuleFor(x => x.SealSticker).Must(x => x.HasValue).When(x => x.IsSealStickerVisible).WithMessage("SealStickerRequired");
                RuleFor(x => x.SealSticker).Must(x => x >= 0 && x <= 99).When(x => x.SealSticker.HasValue && x.IsSealStickerVisible).WithMessage("SealStickerRange");
                // Both conditions apply only when the applicant answer is Yes. With no answer
                // selected, the ?. gives null and both checks are skipped. A blank or
                // whitespace-only address fails the first check, and more than 500 characters
                // fails the second.
                RuleFor(x => x.ApplicantAddress).Must(x => !string.IsNullOrWhiteSpace(x)).When(x => x.IsInspectionApplicantCustomer?.Value == PRIRONOR.Certificates.FLV.Models.YesNo.Yes).WithMessage("ApplicantAddressRequired").Length(0, 500).When(x => x.IsInspectionApplicantCustomer?.Value == PRIRONOR.Certificates.FLV.Models.YesNo.Yes).WithMessage("ApplicantAddressLen");
                // NotEmpty fails when no sticker size item is selected.
                RuleFor(x => x.StickerSize).NotEmpty().When(x => x.IsStickerSizeVisible).WithMessage("StickerSizeRequired");
                When(x => x.IsStickerSerialNumberVisible, () =>
                {
                    // Returning null means the value passed; returning a failure stops at the
                    // first broken check.
                    this.Custom(vm =>
                    {
                        // Returned when the utilities can give no length or B value to compare
                        // against.
                        var formatException = new ValidationFailure("StickerSerialNumber", "StickerSerialNumberInvalidFormat");
                        
                        if (string.IsNullOrEmpty(vm.StickerSerialNumber))
                        {
                            return new ValidationFailure("StickerSerialNumber", "StickerSerialNumberRequired");
                        }

                        // The value is already known to be non-empty here. A string with spaces,
                        // such as "12 34", fails this check. char.IsDigit also accepts Unicode
                        // decimal digits from other scripts.
                        if (!vm.StickerSerialNumber.All(n => char.IsDigit(n)))
                        {
                            return new ValidationFailure("StickerSerialNumber", "StickerSerialNumberNumeric");
                        }

                        // For example, "0123" is rejected even though it is all digits.
                        if (vm.StickerSerialNumber.StartsWith("0"))
                        {
                            return new ValidationFailure("StickerSerialNumber", "StickerSerialNumberStartsWith0");
                        }

                        var allowedLengths = StickerSerialNumberValidationUtils.CalculateAllowedLengths(vm.CurrentCertificate.InspectionData.InspectionType.Value, vm.IsConform, vm.NextInspectionDate);
                        // No allowed lengths for this combination means the serial cannot be
                        // checked, so the generic format failure is reported.
                        if (allowedLengths == null)
                        {
                            return formatException;
                        }

                        if (!allowedLengths.Contains(vm.StickerSerialNumber.Length))
                        {
                            // The allowed lengths fill the translated template, so lengths 6 and 8
                            // appear as "6, 8".
                            return new ValidationFailure("StickerSerialNumber", string.Format(vm.Translations["StickerSerialNumberInvalidLength"], string.Join(", ", allowedLengths)));
                        }

                        var expectedA = StickerSerialNumberValidationUtils.CalculateExpectedA(vm.CurrentCertificate.InspectionData.InspectionType.Value, vm.NextInspectionDate);
                        var foundA = StickerSerialNumberValidationUtils.CalculateA(vm.StickerSerialNumber);
                        // The A part is checked only when an expected value exists; otherwise any
                        // found A is accepted.
                        if (expectedA != null)
                        {
                            if (expectedA != foundA)
                            {
                                return new ValidationFailure("StickerSerialNumber", string.Format(vm.Translations["StickerSerialNumberAValueInvalid"], expectedA));
                            }
                        }

                        var expectedB = StickerSerialNumberValidationUtils.CalculateExpectedB(vm.CurrentCertificate.InspectionData.InspectionType.Value, vm.IsConform, vm.StickerSize?.Value);
                        var foundB = StickerSerialNumberValidationUtils.CalculateB(vm.StickerSerialNumber, vm.CurrentCertificate.InspectionData.InspectionType.Value, vm.IsConform);
                        // The B check needs both the expected and the found value; if either is
                        // missing, the format failure is reported.
                        if (foundB == null || expectedB == null)
                        {
                            return formatException;
                        }

                        if (expectedB != foundB)
                        {
                            // The index from CalculateBIndex is shifted by one for display, so
                            // index 3 is shown as position 4.
                            return new ValidationFailure("StickerSerialNumber", string.Format(vm.Translations["StickerSerialNumberBValueInvalid"], StickerSerialNumberValidationUtils.CalculateBIndex(vm.StickerSerialNumber, vm.CurrentCertificate.InspectionData.InspectionType.Value, vm.IsConform) + 1, expectedB));
                        }

                        return null;
                    });
                });
            }
        }
    }
}
