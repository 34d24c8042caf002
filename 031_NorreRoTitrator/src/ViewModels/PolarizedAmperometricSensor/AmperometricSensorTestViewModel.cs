/*
 * Specialises the voltametric test for the amperometric sensor by putting in amperometric row
 * types through the two factory overrides. The base constructor builds every source row before any
 * sensor row. GetSourceInputReading therefore stores the certified resistor value in a field, and
 * GetSensorInputReading reads that field later. Each sensor row is tied to its matching source row
 * through delegates, so its figures follow later edits to that source row.
 */
using NorreRo.Titrator.LookupFiles;
using TestPoint = PRIRONOR.Certificates.Titrator.Models.TestPoint;
using PRIRONOR.Certificates.Titrator.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.ViewModels;
using NorreRo.Titrator.ViewModels.PolarizedVoltametricSensor;

namespace NorreRo.Titrator.ViewModels.PolarizedAmperometricSensor
{
    public class AmperometricSensorTestViewModel
          : VoltametricSensorTestViewModel
    {
        #region Constructor

        /// <summary>
        /// Set during base construction by GetSourceInputReading, before this class's constructor
        /// body runs. Sensor rows get the value left by the last source test point that was
        /// processed.
        /// </summary>
        private double _certifiedResistorValue;

        public AmperometricSensorTestViewModel(
            BaseTestRunViewModel<ITitratorCertificate> baseViewModel,
            int position,
            bool isAsLeftTest, SensorInputTestProcedure testProcedure)
            : base(baseViewModel,
                position,
                TitratorSettingName.PolarizedAmperometricSensor.ToString(),
                isAsLeftTest, testProcedure)
        {

        }

        #endregion

        /// <summary>
        /// The matching source row must be an AmperometricSourceInputReading, or an
        /// ArgumentException is thrown. The lambdas keep a reference to that row, so its current
        /// readings are read each time the delegates run.
        /// </summary>
        protected override VoltametricSensorInputReading GetSensorInputReading(TestPoint testPoint, SensorInputTestPointReading reading, VoltametricSourceInputReading matchingSourceReading)
        {
            var typedMatch = matchingSourceReading as AmperometricSourceInputReading;
            if (typedMatch == null)
                throw new ArgumentException("Expecting AmperometricSourceInputReading as matchingSourceReading", "matchingSourceReading");

            return new AmperometricSensorInputReading(this, testPoint.TestPointOrder,
                testPoint.TestPointValue, testPoint.TestPointValue.Format,
                reading.ReadingValue, reading.Tolerance, reading.Tolerance.Format,
                reading.ReadingValue.Format, testPoint.UnitOfMeasure,
                () => matchingSourceReading.Reading.GetValueOrDefault(),
                () => matchingSourceReading.NegativeVoltageReading.GetValueOrDefault(),
               _certifiedResistorValue,
               () => typedMatch.Average);
        }

        protected override VoltametricSourceInputReading GetSourceInputReading(SourceInputTestPoint testPoint, SourceInputTestPointReading reading)
        {
            // Every call overwrites this field. If the source points have different resistor
            // values, all sensor rows use the last one.
            _certifiedResistorValue = (double) testPoint.ResistorCertifiedValue;
            return new AmperometricSourceInputReading(this, testPoint.TestPointOrder,
                testPoint.TestPointValue, testPoint.TestPointValue.Format,
                reading.ReadingValue, reading.NegativeReading, reading.Tolerance,
                reading.Tolerance.Format, reading.ReadingValue.Format, testPoint.UnitOfMeasure,
                testPoint.ResistorUiDisplayValue, testPoint.ResistorCertifiedValue,
                testPoint.ResistorCertifiedValue.Format);
        }

    }
}
