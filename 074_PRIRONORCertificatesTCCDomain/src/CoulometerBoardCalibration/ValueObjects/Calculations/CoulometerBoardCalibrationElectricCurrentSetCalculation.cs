/*
 * Derives the results for one electric current set of a coulometer board calibration from the
 * given mean, systematic error and random error. The constructor computes everything once. Each
 * error's maximum permissible error is looked up by set, and each error passes when its absolute
 * value is within that limit. The expanded uncertainty combines the digital multimeter's reading
 * and range accuracy with the random error. Create checks only the multimeter before construction.
 * The rounding service is used only for the expanded uncertainty.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Entities;
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.ValueObjects.Calculations
{
    public sealed class CoulometerBoardCalibrationElectricCurrentSetCalculation : ValueObject
    {
        private readonly IRoundingService _roundingService;
        /// <summary>
        /// Supplies the 100 mA and 1 A accuracy percentages read by CalculateExpandedUncertainty;
        /// Validate rejects a null multimeter before it can be stored.
        /// </summary>
        private readonly DigitalMultimeterEntity _digitalMultimeter;

        public ElectricCurrentSet ElectricCurrent { get; private set; }
        public Numeric Mean { get; private set;  }
        public Numeric SystematicError { get; private set;  }
        public Numeric SystematicErrorMPE { get; private set;  }
        public TestResult SystematicErrorTestResult { get; private set;  }
        public Numeric RandomError { get; private set;  }
        public Numeric RandomErrorMPE { get; private set;  }
        public TestResult RandomErrorTestResult { get; private set;  }
        public Numeric ExpandedUncertainty { get; private set;  }

        private CoulometerBoardCalibrationElectricCurrentSetCalculation(
            IRoundingService roundingService,
            ElectricCurrentSet electricCurrent,
            Numeric mean,
            Numeric systematicError,
            Numeric randomError,
            DigitalMultimeterEntity digitalMultimeter
            )
        {
            _roundingService = roundingService;
            _digitalMultimeter = digitalMultimeter;

            // ElectricCurrent must be set before the MPE lookups, which switch on it. Mean and
            // RandomError must be set before CalculateExpandedUncertainty runs.
            this.ElectricCurrent = electricCurrent;
            this.Mean = mean;

            this.SystematicError = systematicError;
            // The MPEs are built from the raw limit alone. Only the expanded uncertainty below
            // also passes a rounded value.
            this.SystematicErrorMPE = Numeric.Create(this.CalculateSystematicErrorMPE());
            this.SystematicErrorTestResult = CalculateTestResult(this.SystematicError, this.SystematicErrorMPE);

            this.RandomError = randomError;
            this.RandomErrorMPE = Numeric.Create(this.CalculateRandomErrorMPE());
            this.RandomErrorTestResult = CalculateTestResult(this.RandomError, this.RandomErrorMPE);

            // The unrounded value goes to the rounding service with the expanded-uncertainty key,
            // and both the raw and the rounded value are kept in the Numeric.
            var u = this.CalculateExpandedUncertainty();
            this.ExpandedUncertainty = Numeric.Create(u, roundingService.RoundValue(u, "CoulometerBoard-Calibration-Expanded-Uncertainty"));
        }

        /// <summary>
        /// A null multimeter yields the failed validation state and no instance is built. The set,
        /// the three numbers and the rounding service are not checked here.
        /// </summary>
        internal static Result<CoulometerBoardCalibrationElectricCurrentSetCalculation, IValidationState> Create(
            IRoundingService roundingService,
            ElectricCurrentSet electricCurrent,
            Numeric mean,
            Numeric systematicError,
            Numeric randomError,
            DigitalMultimeterEntity digitalMultimeter
            )
            => Validate(digitalMultimeter)
               .Map(_ => new CoulometerBoardCalibrationElectricCurrentSetCalculation(roundingService, electricCurrent, mean, systematicError, randomError, digitalMultimeter));

        internal static Result<Unit, IValidationState> Validate(DigitalMultimeterEntity digitalMultimeter)
            => ValidationStateBuilder
                .Pure()
                .AppendErrors(
                    digitalMultimeter
                        .RequireArgument()
                        .NotNull()
                        .Errors);

        /// <summary>
        /// The set, MPEs, test results and uncertainty are not compared. Two calculations with the
        /// same mean and errors are therefore equal even for different sets.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return this.Mean;
            yield return this.SystematicError;
            yield return this.RandomError;
        }

        /// <summary>
        /// Limits rise with the set, from 0.005 at 000 to 0.08 at 400. Any other set value throws
        /// NotImplementedException during construction.
        /// </summary>
        private decimal CalculateRandomErrorMPE()
            => this.ElectricCurrent switch
            {
                ElectricCurrentSet.ElectricCurrent000 => 0.005m,
                ElectricCurrentSet.ElectricCurrent050 => 0.01m,
                ElectricCurrentSet.ElectricCurrent100 => 0.02m,
                ElectricCurrentSet.ElectricCurrent200 => 0.04m,
                ElectricCurrentSet.ElectricCurrent300 => 0.06m,
                ElectricCurrentSet.ElectricCurrent400 => 0.08m,
                _ => throw new NotImplementedException(),
            };

        /// <summary>
        /// Limits rise from 0.05 at 000 to 1.2 at 400, and any other set value throws during
        /// construction.
        /// </summary>
        private decimal CalculateSystematicErrorMPE()
            => this.ElectricCurrent switch
            {
                ElectricCurrentSet.ElectricCurrent000 => 0.05m,
                ElectricCurrentSet.ElectricCurrent050 => 0.15m,
                ElectricCurrentSet.ElectricCurrent100 => 0.3m,
                ElectricCurrentSet.ElectricCurrent200 => 0.6m,
                ElectricCurrentSet.ElectricCurrent300 => 0.9m,
                ElectricCurrentSet.ElectricCurrent400 => 1.2m,
                _ => throw new NotImplementedException(),
            };

        private decimal CalculateExpandedUncertainty()
        {
            decimal percentB1;
            decimal percentB2;
            decimal range;

            // Sets 000, 050 and 100 use the multimeter's 100 mA figures with a range of 100. Sets
            // 200 and above use the 1 A figures with a range of 1000.
            if (this.ElectricCurrent.HasAny(ElectricCurrentSet.ElectricCurrent000, ElectricCurrentSet.ElectricCurrent050, ElectricCurrentSet.ElectricCurrent100))
            {
                percentB1 = _digitalMultimeter.ReadingCurrentPercentAt100mA;
                percentB2 = _digitalMultimeter.RangeCurrentPercentAt100mA;
                range = 100;
            }
            else
            {
                percentB1 = _digitalMultimeter.ReadingCurrentPercentAt1A;
                percentB2 = _digitalMultimeter.RangeCurrentPercentAt1A;
                range = 1000;
            }

            // b1 is half of percentB1 percent of the mean, and b2 is half of percentB2 percent of
            // the range. E.g. mean 200, percentB1 0.5, percentB2 0.1 and range 1000 give b1 =
            // 200*0.5/100/2 = 0.5 and b2 = 0.1*1000/100/2 = 0.5.
            var b1 = Mean.OriginalValue * percentB1 / 100 / 2;
            var b2 = percentB2 * range / 100 / 2;

            // Abs keeps a negative mean from reducing the combined term. With the example values,
            // b1b2 = 1.0.
            var b1b2 = Math.Abs(b1) + b2;
            // The random error is divided by the square root of 10, the number of readings per
            // set, then scaled by 1.06. E.g. 0.1 / 3.1623 * 1.06 ≈ 0.0335.
            var a = RandomError.OriginalValue / (decimal)Math.Sqrt(10) * 1.06m;

            // The root sum of squares is doubled, and it is computed in double, not decimal. With
            // the example, sqrt(1.0² + 0.0335²) * 2 ≈ 2.0011.
            return (decimal)Math.Sqrt(Math.Pow((double)b1b2, 2) + Math.Pow((double)a, 2)) * 2;
        }

        /// <summary>
        /// The sign of the error is ignored and the limit itself passes, so -0.3 against an MPE of
        /// 0.3 is Passed.
        /// </summary>
        private static TestResult CalculateTestResult(Numeric error, Numeric MPE)
            => Math.Abs(error.OriginalValue) <= MPE.OriginalValue
                ? TestResult.Passed
                : TestResult.Failed;
    }
}
