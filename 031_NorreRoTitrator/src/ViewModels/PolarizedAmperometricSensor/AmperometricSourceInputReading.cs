/*
 * Adapts the voltametric source input reading to the amperometric sensor test by judging the
 * positive and negative voltage readings together by magnitude. Average is their mean absolute
 * value, and Deviation compares it with the test value. ToModel writes Average into the
 * SourceInputTestPointReading and uses ReadingFormatString for every format it passes.
 */
using PRIRONOR.Certificates.Titrator.Models;
using System;
using System.Collections.Generic;
using NorreRo.Titrator.ViewModels.PolarizedVoltametricSensor;

namespace NorreRo.Titrator.ViewModels.PolarizedAmperometricSensor
{
    public sealed class AmperometricSourceInputReading : VoltametricSourceInputReading
    {

        public AmperometricSourceInputReading(AmperometricSensorTestViewModel parentListener, int orderNbr,
            double testValue, string testValueFormatString, double reading, double negativeVoltageReading,
            double tolerance,
            string toleranceFormatString, string readingFormatString, string unitOfMeasure,
            string resistorUiValue, double certifiedResistorValue, string certifiedResistorFormatString)
            : base(parentListener, orderNbr, testValue, testValueFormatString, reading, negativeVoltageReading,
                tolerance, toleranceFormatString, readingFormatString, unitOfMeasure, resistorUiValue,
                certifiedResistorValue, certifiedResistorFormatString)
        {
        }

        public double Average
        {
            // Example: readings of 10.2 and -9.8 give (9.8 + 10.2) / 2 = 10.0. A missing reading
            // counts as 0, which halves the other.
            get { return (Math.Abs(NegativeVoltageReading.GetValueOrDefault()) + Math.Abs(Reading.GetValueOrDefault())) / 2d; }
        }


        public override double Deviation
        {
            // Example: an average of 10.0 against a test value of 10.1 gives a deviation of -0.1.
            get { return Average - TestValue; }
        }

        protected override void RaiseAfterReadingChanged()
        {
            base.RaiseAfterReadingChanged();
            // Average depends on both readings, so it is notified after the base change handling.
            RaisePropertyChanged(() => Average);
        }

        public override SourceInputTestPoint ToModel()
        {
            return new SourceInputTestPoint(OrderNbr, TestValue,
                ReadingFormatString, UnitOfMeasure, CertifiedResistorValueInOhms,
                ReadingFormatString, ResistorUiValue,
                new SourceInputTestPointReading(Reading.GetValueOrDefault(),
                    NegativeVoltageReading.GetValueOrDefault(), ReadingFormatString,
                    MeasuredValue, ReadingFormatString, Tolerance,
                    ReadingFormatString, Result, Average, ReadingFormatString));
        }
    }
}
