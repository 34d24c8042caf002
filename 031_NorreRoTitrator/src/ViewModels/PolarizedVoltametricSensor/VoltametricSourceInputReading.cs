/*
 * Holds one source input row: a positive reading (the base Reading), a negative voltage reading
 * and a certified resistor value. From these it works out a measured value and a deviation from
 * the test value. A change to either reading goes through RaiseAfterReadingChanged, which raises
 * MeasuredValue and fires InputChanged so paired sensor rows refresh. ToModel writes the row back
 * as a SourceInputTestPoint. The validator adds presence and range checks on the negative reading.
 */
using FluentValidation;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;
using System;
using System.Collections.Generic;

namespace NorreRo.Titrator.ViewModels.PolarizedVoltametricSensor
{
    public class VoltametricSourceInputReading : TitratorBaseReading
    {
        /// <summary>
        /// Backs NegativeVoltageReading; null means the user cleared the field.
        /// </summary>
        private double? _negativeVoltageReading;

        public VoltametricSourceInputReading(VoltametricSensorTestViewModel parentListener, int orderNbr, double testValue,
            string testValueFormatString, double reading, double negativeVoltageReading, double tolerance, string toleranceFormatString,
            string readingFormatString, string unitOfMeasure, string resistorUiValue, double certifiedResistorValue, string certifiedResistorFormatString)
            : base(parentListener, orderNbr, testValue, testValueFormatString, reading, tolerance, toleranceFormatString, readingFormatString, unitOfMeasure)
        {
            CertifiedResistorFormatString = certifiedResistorFormatString;
            CertifiedResistorValueInOhms = certifiedResistorValue;
            ResistorUiValue = resistorUiValue;
            // Rounded to the reading format's decimal count. The setter also fires InputChanged,
            // but no sensor row has subscribed yet at this point.
            NegativeVoltageReading = negativeVoltageReading.RoundTo(readingFormatString.GetMinValueFromStringFormat().GetFullDecimalCount());
            // Keeps the unrounded loaded value, which the validator uses as the reference for its
            // range check.
            DefaultNegativeVoltageReading = negativeVoltageReading;
        }

        /// <summary>
        /// Sensor rows subscribe to this event through VoltametricSensorTestViewModel.
        /// </summary>
        public event EventHandler InputChanged;

        public string ResistorUiValue
        {
            get;
            private set;
        }

        public double CertifiedResistorValueInOhms
        {
            get;
            private set;
        }

        public string CertifiedResistorFormatString
        {
            get;
            private set;
        }

        public string CertifiedResistorFormattedValue
        {
            get
            {
                // Formats the resistor with its own format string and adds the ohm sign.
                return $"{CertifiedResistorValueInOhms.ToString(CertifiedResistorFormatString)} \u03A9";
            }
        }

        public double DefaultNegativeVoltageReading
        {
            get;
            private set;
        }

        public double? NegativeVoltageReading
        {
            get
            {
                return _negativeVoltageReading;
            }
            set
            {
                _negativeVoltageReading = value;
                RaisePropertyChanged(() => NegativeVoltageReading);

                // Sends a negative-reading edit through the same notification path as the override
                // below, so sensor rows refresh as well.
                RaiseAfterReadingChanged();
            }
        }

        public double MeasuredValue
        {
            get
            {
                // Example: negative -0.5, positive 0.5 and resistor 1000 give 1.0 * 500 / 1000 =
                // 0.5. A missing reading counts as zero, and a resistor of zero gives infinity or
                // NaN.
                return (Math.Abs(NegativeVoltageReading.GetValueOrDefault()) + Math.Abs(Reading.GetValueOrDefault())) * 500 / CertifiedResistorValueInOhms;
            }
        }

        public override double Deviation
        {
            get
            {
                // The result is signed: a measured value of 0.5 against a test value of 0.48 gives
                // 0.02.
                return MeasuredValue - TestValue;
            }
        }

        protected override void RaiseAfterReadingChanged()
        {
            // Base notifications are raised first; after that, MeasuredValue is raised and
            // subscribers are told.
            base.RaiseAfterReadingChanged();

            RaisePropertyChanged(() => MeasuredValue);
            OnInputChanged(EventArgs.Empty);
        }

        public virtual SourceInputTestPoint ToModel()
        {
            // Most format slots use ReadingFormatString; missing readings are saved as zero.
            return new SourceInputTestPoint(OrderNbr, TestValue, ReadingFormatString, UnitOfMeasure, CertifiedResistorValueInOhms, CertifiedResistorFormatString, ResistorUiValue, new SourceInputTestPointReading(Reading.GetValueOrDefault(), NegativeVoltageReading.GetValueOrDefault(), ReadingFormatString, MeasuredValue, ReadingFormatString, Tolerance, ReadingFormatString, Result, null, null, MeasuredValue, ReadingFormatString));
        }

        private void OnInputChanged(EventArgs e)
        {
            // Copying the delegate before the null check means an unsubscribe between the check
            // and the call cannot leave it null.
            EventHandler handler = InputChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    public class VoltametricSourceInputReadingValidator : TitratorReadingValidator<VoltametricSourceInputReading>
    {
        public VoltametricSourceInputReadingValidator()
        {
            // A negative reading must be present, and it must be within range of the default value
            // loaded from the model. An empty field fails the first rule.
            RuleFor(x => x.NegativeVoltageReading).Must((vm, p) => p.HasValue).WithMessage("ReadingHustHaveValueValidation")
                .Must((vm, p) => IsReadingWithinRange(vm.DefaultNegativeVoltageReading, p)).WithMessage("ReadingShouldBeInValidRange").WithState(x => MessageType.Error);
        }
    }
}
