/*
 * Shared base for the compensated and uncompensated rows. Deviation is the relative error of the
 * test reading against the reference in percent, shown with two decimals and a percent sign, and
 * it is judged against a fixed limit of 2.
 */
using NorreRo.Core;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU.SensorMeasurement
{
    public abstract class CompUncompSensorMeasurementEntry : SensorMeasurementEntry
    {
        public CompUncompSensorMeasurementEntry(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, 
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, CRUCalibrationVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
        }

        protected override string DeviationDisplayFormat => @"0.00 \%";
        public override decimal Limit => 2;

        protected override string LimitDisplayFormat => @"0.00 \%";

        public override decimal? Deviation
        {
            get
            {
                if (TestSensor == null || ReferenceSensor == null)
                    return null;

                // E.g. test 102 and reference 100 give (102-100)/100*100 = 2, which equals the
                // limit and passes. A zero reference skips the division and yields 0, so the row
                // passes.
                if (ReferenceSensor != 0)
                    return ((TestSensor - ReferenceSensor) / ReferenceSensor) * 100;

                return 0;
            }
        }
    }
}
