/*
 * Holds the ozone offset/adder sensor value. The value is in range only when the certificate
 * defines a transmitter system part with a model, and the offset's absolute value is at most 1.
 */
using System;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.SystemPart;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Ozone.SensorData
{
    public class AdderOffsetSensorDataEntryVM : OzoneSensorDataEntryVM
    {
        public AdderOffsetSensorDataEntryVM(IPCCCertificate certificate,
            IProxy proxy,
            ICertificateNavigation navigation,
            ILanguageInstance language,
            string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider,
            OzoneCalibrationVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
        }

        public override string NameKey => "AdderOffset";
        public override string Name => Translations["Col_OffsetAdder"];

        protected override IndicationResult CheckRange()
        {
            // Finds the system part named "Transmitter_Part", compared with current-culture rules
            // that ignore case. The as-cast yields null if no part matches or the part is not a
            // SystemPartSensor.
            var temperatureSensor = CurrentCertificate.SystemDefinition.SystemParts.FirstOrDefault(
                x=>string.Equals(x.Name, "Transmitter_Part", StringComparison.CurrentCultureIgnoreCase)) as SystemPartSensor;

            // Value.Value cannot throw here, because WithinRange calls CheckRange only when Value
            // is non-null. For example, 0.5 and -1 pass, while 1.2 and -1.01 fail.
            if (string.IsNullOrEmpty(temperatureSensor?.Model) || Math.Abs(Value.Value) > 1)
            {
                return IndicationResult.Fail;
            }

            return IndicationResult.Pass;
        }
    }
}
