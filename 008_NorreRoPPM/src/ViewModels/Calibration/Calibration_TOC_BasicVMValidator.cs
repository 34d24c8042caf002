/*
 * Checks the basic TOC calibration view model with FluentValidation rules built once in the
 * constructor. NextCalibration and TestResult are required in every case. Each slope and offset
 * value, for both calibration and verification, is required only when NumberOfFactors carries the
 * factor flag that matches its index.
 */
using FluentValidation;
using FluentValidation.Results;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.Helpers;
using NorreRo.PPM.LookupFiles;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models.Contracts;

namespace NorreRo.PPM.ViewModels.Calibration
{
    public class Calibration_TOC_BasicVMValidator : MiraCalBaseValidator<Calibration_TOC_BasicVM>
    {
        public Calibration_TOC_BasicVMValidator()
        {
            // NotEmpty fails on null, an empty or whitespace string, an empty collection or the
            // type's default value, so an unset value-type field is rejected too.
            RuleFor(x => x.NextCalibration).NotEmpty().WithMessage("RuleReq_NextCalibration");
            // Each rule reports the literal string given to WithMessage as its error message.
            RuleFor(x => x.TestResult).NotEmpty().WithMessage("RuleReq_TestResult");
            // Factor One gates index 1, Two gates index 2 and Three gates index 3. HasFlag is true
            // only when every bit of the given flag is set. For example, with One set but not Two
            // or Three, only S1 and O1 are checked in each group.
            RuleFor(x => x.TOCCalibrationSlopeS1Value).NotEmpty().When(x => x.NumberOfFactors.HasFlag(EnabledFactors.One)).WithMessage("RuleReq_TOCCalibrationSlopeS1Value");
            RuleFor(x => x.TOCCalibrationSlopeS2Value).NotEmpty().When(x => x.NumberOfFactors.HasFlag(EnabledFactors.Two)).WithMessage("RuleReq_TOCCalibrationSlopeS2Value");
            RuleFor(x => x.TOCCalibrationSlopeS3Value).NotEmpty().When(x => x.NumberOfFactors.HasFlag(EnabledFactors.Three)).WithMessage("RuleReq_TOCCalibrationSlopeS3Value");
            // Offsets use the same factor-to-index pairing as the slopes above.
            RuleFor(x => x.TOCCalibrationOffsetO1Value).NotEmpty().When(x => x.NumberOfFactors.HasFlag(EnabledFactors.One)).WithMessage("RuleReq_TOCCalibrationOffsetO1Value");
            RuleFor(x => x.TOCCalibrationOffsetO2Value).NotEmpty().When(x => x.NumberOfFactors.HasFlag(EnabledFactors.Two)).WithMessage("RuleReq_TOCCalibrationOffsetO2Value");
            RuleFor(x => x.TOCCalibrationOffsetO3Value).NotEmpty().When(x => x.NumberOfFactors.HasFlag(EnabledFactors.Three)).WithMessage("RuleReq_TOCCalibrationOffsetO3Value");
            // Verification values repeat the same gating, so an enabled factor requires its
            // calibration and its verification slope and offset.
            RuleFor(x => x.TOCVerificationSlopeS1Value).NotEmpty().When(x => x.NumberOfFactors.HasFlag(EnabledFactors.One)).WithMessage("RuleReq_TOCVerificationSlopeS1Value");
            RuleFor(x => x.TOCVerificationSlopeS2Value).NotEmpty().When(x => x.NumberOfFactors.HasFlag(EnabledFactors.Two)).WithMessage("RuleReq_TOCVerificationSlopeS2Value");
            RuleFor(x => x.TOCVerificationSlopeS3Value).NotEmpty().When(x => x.NumberOfFactors.HasFlag(EnabledFactors.Three)).WithMessage("RuleReq_TOCVerificationSlopeS3Value");
            RuleFor(x => x.TOCVerificationOffsetO1Value).NotEmpty().When(x => x.NumberOfFactors.HasFlag(EnabledFactors.One)).WithMessage("RuleReq_TOCVerificationOffsetO1Value");
            RuleFor(x => x.TOCVerificationOffsetO2Value).NotEmpty().When(x => x.NumberOfFactors.HasFlag(EnabledFactors.Two)).WithMessage("RuleReq_TOCVerificationOffsetO2Value");
            RuleFor(x => x.TOCVerificationOffsetO3Value).NotEmpty().When(x => x.NumberOfFactors.HasFlag(EnabledFactors.Three)).WithMessage("RuleReq_TOCVerificationOffsetO3Value");
        }
    }
}
