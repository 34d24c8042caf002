/*
 * Base view model for one row of the CRU sensor measurement table, a child of a CRUCalibrationVM.
 * It stores the reference and test readings. Subclasses supply the deviation formula, the limit,
 * the display formats, the caption and the SensorEntryKey. PassFail and the display strings are
 * derived from these on every read, and CreateSensorEntry and ReadSensorEntry move the readings to
 * and from a CRUSensorEntry.
 */
using System;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.Calibration;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU.SensorMeasurement
{
    public abstract class SensorMeasurementEntry : BaseChildVM<IPCCCertificate, CRUCalibrationVM>
    {
        private decimal? _referenceSensor;
        private decimal? _testSensor;

        public abstract decimal? Deviation { get; }
        public abstract decimal Limit { get; }

        protected abstract string DeviationDisplayFormat { get; }
        protected abstract string LimitDisplayFormat { get; }
        
        public SensorMeasurementEntry(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, 
            string screenName, IDateTimeFormatProvider dateTimeFormatProvider, CRUCalibrationVM parentVm) 
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
        }

        protected abstract string GetDisplayName();
     
        public string DisplayName
        {
            get { return GetDisplayName(); }
        }

        public decimal? ReferenceSensor
        {
            get { return _referenceSensor; }
            set
            {
                // Equal values return early so no notifications fire. Otherwise the dependent
                // Deviation, DeviationDisplay and PassFail are notified too, because they are
                // computed rather than stored.
                if (_referenceSensor == value) return;

                _referenceSensor = value;

                RaisePropertyChanged(() => ReferenceSensor);
                RaisePropertyChanged(() => Deviation);
                RaisePropertyChanged(() => DeviationDisplay);
                RaisePropertyChanged(() => PassFail);
            }
        }

        public decimal? TestSensor
        {
            get { return _testSensor; }
            set
            {
                if (_testSensor == value) return;

                _testSensor = value;

                RaisePropertyChanged(() => TestSensor);
                RaisePropertyChanged(() => Deviation);
                RaisePropertyChanged(() => DeviationDisplay);
                RaisePropertyChanged(() => PassFail);
            }
        }

        
        /// <summary>
        /// Null while either reading is missing. The backslash in the percent formats makes % a
        /// literal, so 1.234 shows as 1.23 % with no scaling by 100.
        /// </summary>
        public string DeviationDisplay => Deviation?.ToString(DeviationDisplayFormat);

        public string LimitDisplay => Limit.ToString(LimitDisplayFormat);

        public IndicationResult PassFail
        {
            get
            {
                if (Deviation == null) return IndicationResult.NotSet;

                // The comparison uses the absolute value, so a deviation of -2 and one of +2 are
                // judged alike, and a value exactly at the limit passes.
                return Math.Abs(Deviation.Value) > Limit ? IndicationResult.Fail : IndicationResult.Pass;
            }
        }

        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();
            //Ensure UI gets updated
            RaisePropertyChanged(() => DisplayName);
        }

        protected abstract SensorEntryKey GetNameKey();

        /// <summary>
        /// Builds a snapshot of the current readings and derived values; it calls GetNameKey, so it
        /// throws whenever the subclass cannot resolve its key.
        /// </summary>
        public CRUSensorEntry CreateSensorEntry()
        {
            return new CRUSensorEntry
            {
                NameKey = GetNameKey(),
                Deviation = new DecimalNumberDisplay(){Actual = Deviation, Format = DeviationDisplayFormat},
                RefSensor = ReferenceSensor,
                TestSensor = TestSensor,
                Limit = new DecimalNumberDisplay(){Actual = Limit, Format = LimitDisplayFormat},

                PassFail = PassFail
            };    
        }

        public void ReadSensorEntry(CRUSensorEntry sensorEntry)
        {
            // A null entry leaves the current readings untouched; otherwise the setters run and
            // raise notifications for any value that differs.
            if (sensorEntry == null) return;
            ReferenceSensor = sensorEntry.RefSensor;
            TestSensor = sensorEntry.TestSensor;
        }
    }
}
