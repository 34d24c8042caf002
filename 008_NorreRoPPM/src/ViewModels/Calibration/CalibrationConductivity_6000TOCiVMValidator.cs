/*
 * Sets the required-field rules for the 6000TOCi conductivity calibration screen model. The next
 * calibration date and the test result are always required. Each slope/offset pair (S1/O1, S2/O2,
 * S3/O3) is required only when its factor flag is set in NumberOfFactors. Every failure reports a
 * resource-style key as its message instead of display text.
 */
using AutoMapper;
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.FlowMeterTemperatureTest;
using PRIRONOR.TypeMapping;
using NorreRo.PPM.Helpers;

namespace NorreRo.PPM.ViewModels.Calibration
{
    public class CalibrationConductivity_6000TOCiVMValidator : MiraCalBaseValidator<CalibrationConductivity_6000TOCiVM>
    {
        /// <summary>
        /// All rules are registered once, here in the constructor. Because NumberOfFactors is
        /// tested with HasFlag, factors can be combined: a value holding One and Three requires S1,
        /// O1, S3 and O3 but leaves S2 and O2 optional.
        /// </summary>
        public CalibrationConductivity_6000TOCiVMValidator()
        {
            // NotEmpty rejects null, empty or whitespace strings and a type's default value, so a
            // value that was never set fails here.
            RuleFor(x => x.NextCalibration).NotEmpty().WithMessage("RuleReq_NextCalibration");

            // A When clause attaches to the validators before it in the chain, so these two
            // unconditional rules run whatever factors are enabled.
            RuleFor(x => x.TestResult).NotEmpty().WithMessage("RuleReq_TestResult");

            //Input (FactorOne)
            RuleFor(x => x.TOCCalibrationSlopeS1Value)
                .NotEmpty().When(x => x.NumberOfFactors.HasFlag(EnabledFactors.One)
                )// conditional mandatory to FactorOne
                .WithMessage("RuleReq_TOCCalibrationSlopeS1Value");


            //Input (FactorTwo)
            RuleFor(x => x.TOCCalibrationSlopeS2Value).NotEmpty()
                .When(x => x.NumberOfFactors.HasFlag(EnabledFactors.Two)) // conditional mandatory to FactorTwo
                .WithMessage("RuleReq_TOCCalibrationSlopeS2Value");

            //Input (FactorThree)
            RuleFor(x => x.TOCCalibrationSlopeS3Value).NotEmpty()
                .When(x => x.NumberOfFactors.HasFlag(EnabledFactors.Three)) // conditional mandatory to FactorThree
                .WithMessage("RuleReq_TOCCalibrationSlopeS3Value");

            //Input (FactorOne)
            RuleFor(x => x.TOCCalibrationOffsetO1Value)
                .NotEmpty().When(x => x.NumberOfFactors.HasFlag(EnabledFactors.One)
                )// conditional mandatory to FactorOne
                .WithMessage("RuleReq_TOCCalibrationOffsetO1Value");


            //Input (FactorTwo)
            RuleFor(x => x.TOCCalibrationOffsetO2Value).NotEmpty()
                .When(x => x.NumberOfFactors.HasFlag(EnabledFactors.Two)) // conditional mandatory to FactorTwo
                .WithMessage("RuleReq_TOCCalibrationOffsetO2Value");

            //Input (FactorThree)
            RuleFor(x => x.TOCCalibrationOffsetO3Value).NotEmpty()
                .When(x => x.NumberOfFactors.HasFlag(EnabledFactors.Three)) // conditional mandatory to FactorThree
                .WithMessage("RuleReq_TOCCalibrationOffsetO3Value");

        }
    }
}
