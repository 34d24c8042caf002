/*
 * Adapts the voltametric sensor row to amperometric use by dividing voltages by a certified
 * resistor value. It also keeps the paired source row's own average, passed in as a delegate. Both
 * Average and Result are worked out on every read from those delegates, so they follow edits to
 * the source row.
 */
using FluentValidation;
using NorreRo.Core.ViewModels;
using NorreRo.Titrator.LookupFiles;
using TestPoint = PRIRONOR.Certificates.Titrator.Models.TestPoint;
using NorreRo.Titrator.ViewModels.PolarizedVoltametricSensor;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;
using System;

namespace NorreRo.Titrator.ViewModels.PolarizedAmperometricSensor
{
    public class AmperometricSensorInputReading : VoltametricSensorInputReading
    {
        /// <summary>
        /// Reads the paired source row's Average each time it is called, rather than a copy taken
        /// at construction.
        /// </summary>
        private readonly Func<double> _average;
        private readonly double _certifiedResistorValue;

        public AmperometricSensorInputReading(AmperometricSensorTestViewModel parentListener, int orderNbr, double testValue, string testValueFormatString, double reading,
    double tolerance, string toleranceFormatString, string readingFormatString, string unitOfMeasure, Func<double> positiveReading, Func<double> negativeReading, double certifiedResistorValue, Func<double> average)
    : base(parentListener, orderNbr, testValue, testValueFormatString, reading, tolerance, toleranceFormatString, readingFormatString, unitOfMeasure, positiveReading, negativeReading)
        {
            _average = average;
            _certifiedResistorValue = certifiedResistorValue;
            // Runs after the base constructor, so it replaces the digit count the base took from
            // the test-value format with one taken from the reading format.
            AbsDeviationDecimalDigistCount = readingFormatString.GetMinValueFromStringFormat().GetFullDecimalCount();
        }

        public override double Average
        {
            get
            {
                // Example: a source average of 0.5 with a resistor of 1000 gives 0.5 / 1000 * 1000
                // = 0.5. Math.Abs drops the sign of the source average.
                return Math.Abs(_average()) / _certifiedResistorValue * 1000;
            }
        }

        public override IndicationResult Result
        {
            get
            {
                // Example: positive 1.0 V, negative -1.0 V and resistor 1000 give 500 * 2 / 1000 =
                // 1.0. With an entered reading of 0.98, the deviation is 0.02.
                var deviation = Math.Abs(500 * (Math.Abs(PositiveReading()) + Math.Abs(NegativeReading())) / _certifiedResistorValue - Reading.GetValueOrDefault());

                // A row fails only when the tolerance compares below the rounded deviation. With a
                // tolerance of 0.05 and a deviation of 0.02, the row passes.
                return Tolerance.GetValueOrDefault().AlmostCompare(deviation.RoundTo(AbsDeviationDecimalDigistCount)) < 0 ? IndicationResult.Fail : IndicationResult.Pass;
            }
        }
    }

    public class AmperometricSensorInputReadingValidator : TitratorReadingValidator<AmperometricSensorInputReading>
    {
        public AmperometricSensorInputReadingValidator()
        {
        }
    }
}
