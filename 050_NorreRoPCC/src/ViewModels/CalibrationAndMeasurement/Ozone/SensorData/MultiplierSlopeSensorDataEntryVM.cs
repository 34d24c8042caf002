/*
 * Holds the ozone slope/multiplier sensor value. It checks the value against the multiplier factor
 * limits in the certificate's measurement units.
 */
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.Calibration;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Ozone.SensorData
{
    public class MultiplierSlopeSensorDataEntryVM : OzoneSensorDataEntryVM
    {

        public MultiplierSlopeSensorDataEntryVM(IPCCCertificate certificate,
            IProxy proxy,
            ICertificateNavigation navigation,
            ILanguageInstance language,
            string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider,
            OzoneCalibrationVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
        }

        public override string NameKey => "MultiplierSlope";
        public override string Name => Translations["Col_SlopeMultiplier"];

        protected override IndicationResult CheckRange()
        {
            // If either limit is missing, no range check is possible, so the result is
            // NotApplicable rather than Fail.
            if (CurrentCertificate.MeasurementUnits.MultiplierFactorFrom != null && 
                CurrentCertificate.MeasurementUnits.MultiplierFactorTo != null)
            {
                // Both limits are inclusive. With limits 0.9 and 1.1, the values 0.9 and 1.1 pass,
                // while 1.15 and 0.85 fail.
                if (Value >= CurrentCertificate.MeasurementUnits.MultiplierFactorFrom.ActualValue
                    && Value <= CurrentCertificate.MeasurementUnits.MultiplierFactorTo.ActualValue)
                {
                    return IndicationResult.Pass;
                }

                return IndicationResult.Fail;
            }

            return IndicationResult.NotApplicable;
        }
    }
}
