/*
 * Temperature row: deviation is the plain difference of test minus reference, limited to 0.5 and
 * saved under SensorEntryKey.Temperature. Its caption needs only the Temperature translation, not
 * the system definition.
 */
using NorreRo.Core;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.Calibration;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU.SensorMeasurement
{
    public class TemperatureSensorMeasurementEntry : SensorMeasurementEntry
    {
        public TemperatureSensorMeasurementEntry(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, 
            string screenName, IDateTimeFormatProvider dateTimeFormatProvider, CRUCalibrationVM parentVm) 
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
        }

        protected override string LimitDisplayFormat => @"0.0 C";
        protected override string DeviationDisplayFormat => @"0.00 C";
        public override decimal Limit => 0.5M;

        public override decimal? Deviation
        {
            get
            {
                if (TestSensor == null || ReferenceSensor == null)
                    return null;

                // E.g. test 25.3 and reference 24.9 give 0.4, shown as "0.40 C", which passes;
                // 25.6 against 25.0 gives 0.6, which fails.
                return TestSensor - ReferenceSensor;
            }
        }

        protected override SensorEntryKey GetNameKey()
        {
            return SensorEntryKey.Temperature;
        }

        protected override string GetDisplayName()
        {
            return Translations["Temperature"] + " (C)";
        }
    }
}
