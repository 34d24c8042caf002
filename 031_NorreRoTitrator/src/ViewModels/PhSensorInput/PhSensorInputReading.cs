/*
 * Holds one pH sensor input reading with two voltages. The first goes to the base reading as
 * Reading, and the second is kept here as Voltage2. Deviation is the difference between them, and
 * each Voltage2 edit raises change notification and the base after-reading-changed hook.
 * ToReadingModel packs both voltages, tolerance, result and deviation into a
 * PhSensorInputPointReading.
 */
using System.Linq.Expressions;
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;
using NorreRo.Titrator.LookupFiles;

namespace NorreRo.Titrator.ViewModels.PhSensorInput
{
    public sealed class PhSensorInputReading : TitratorBaseReading
    {
        #region Constructor

        private double? _voltage2;
        private readonly bool _isSensor2;
        public PhSensorInputReading(PhSensorInputTestViewModel parentListener, int orderNbr,
            double referenceVoltage, string referenceVoltageFormatString,
            double voltage1, double voltage2, double tolerance, string tolerenceReadingString,
            string readingFormatString, string unitOfMeasure, bool isSensor2)
            : base(parentListener, orderNbr, referenceVoltage, referenceVoltageFormatString, 
                  voltage1, tolerance, tolerenceReadingString, readingFormatString, unitOfMeasure)
        {
            _isSensor2 = isSensor2;
            // Voltage2 is rounded to the decimal count implied by the reading format.
            // DefaultVoltage2 keeps the unrounded value for the validator's range check.
            Voltage2 = voltage2.RoundTo(readingFormatString.GetMinValueFromStringFormat().GetFullDecimalCount());
            DefaultVoltage2 = voltage2;
        }

        #endregion Constructor

        #region Properties
        public int TabIndex
        {

            // Example: order 3 gives tab index 3 for sensor 1 and 300 for sensor 2.
            get { return OrderNbr * (_isSensor2 ? 100 : 1); } //tabindex is separated per readings with 1

        }
        public double DefaultVoltage2 { get; private set; }
        public double? Voltage2
        {
            get { return _voltage2; }
            set
            {
                // The setter notifies and reruns the reading-changed hook even when the value is
                // unchanged.
                _voltage2 = value;
                RaisePropertyChanged(() => Voltage2);
                RaiseAfterReadingChanged();
            }
        }
        public override double Deviation
        {
            // Example: a Voltage2 of 150.2 and a Reading of 150.0 give a deviation of 0.2. A
            // missing value counts as 0.
            get { return Voltage2.GetValueOrDefault() - Reading.GetValueOrDefault(); }
        }
        #endregion Properties

        #region Public Methods

        public override TestPointReading ToReadingModel()
        {
            return new PhSensorInputPointReading(Reading.GetValueOrDefault(),
                Voltage2.GetValueOrDefault(), ReadingFormatString,
                Tolerance.GetValueOrDefault(), ToleranceFormatString,
                Result, Deviation, ReadingFormatString);
        }
        #endregion Public Methods

    }
   
}
