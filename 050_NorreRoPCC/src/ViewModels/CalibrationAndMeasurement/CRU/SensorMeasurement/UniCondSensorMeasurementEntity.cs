/*
 * Represents a UniCond reading row, which, unlike CRSensorMeasurementEntity, takes no
 * compensated/uncompensated choice of its own. Both its caption and its SensorEntryKey follow from
 * the MeasurementUnits of the SystemPartManTagUnitDate named SSDT_Part in the certificate's system
 * definition. Deviation and pass/fail come from CompUncompSensorMeasurementEntry.
 */
using System;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.Calibration;
using PRIRONOR.Certificates.PCC.Models.SystemPart;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU.SensorMeasurement
{
    public class UniCondSensorMeasurementEntity : CompUncompSensorMeasurementEntry
    {
        public UniCondSensorMeasurementEntity(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
                   ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, CRUCalibrationVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
        }

        protected override string GetDisplayName()
        {
            // Runs on every DisplayName read, so missing data throws at that point rather than at
            // construction.
            if (CurrentCertificate.SystemDefinition == null)
                throw new InvalidOperationException("System definition missing");

            // Looks for SystemPartManTagUnitDate, not the SystemPartManUnitDate type used by
            // CRSensorMeasurementEntity; the name match ignores case and the first match wins.
            var sensorPart = CurrentCertificate.SystemDefinition.SystemParts.OfType<SystemPartManTagUnitDate>().FirstOrDefault(x => string.Equals(x.Name, "SSDT_Part", StringComparison.InvariantCultureIgnoreCase));

            if (sensorPart == null)
                throw new InvalidOperationException("Missing units definition for UniCond sensor");

            // Unit text is compared upper-cased, so "ConductivityCompensation25C" matches the
            // first case.
            switch (sensorPart.MeasurementUnits.ToUpper())
            {
                case @"CONDUCTIVITYCOMPENSATION25C":
                    return Translations[@"Compensated"] + " (µS/cm)";
                case @"RESISTIVITYCOMPENSATION25C":
                    return Translations[@"Compensated"] + ": (MO-cm)";
                // Both uncompensated units share one caption that has no unit suffix.
                case @"CONDUCTIVITYUNCOMPENSATED":
                case @"RESISTIVITYUNCOMPENSATED":
                    return Translations[@"Uncompensated"];
                default:
                    throw new InvalidOperationException(@"Unknown measurement unit: " + sensorPart.MeasurementUnits);
            }
        }

        protected override SensorEntryKey GetNameKey()
        {
            if (CurrentCertificate.SystemDefinition == null)
                throw new InvalidOperationException("System definition missing");

            var sensorPart = CurrentCertificate.SystemDefinition.SystemParts.OfType<SystemPartManTagUnitDate>().FirstOrDefault(x => string.Equals(x.Name, "SSDT_Part", StringComparison.InvariantCultureIgnoreCase));

            if (sensorPart == null)
                throw new InvalidOperationException("Missing units definition for UniCond sensor");

            // Uses the same part lookup and the same unit cases as GetDisplayName, so both methods
            // throw for the same certificates.
            switch (sensorPart.MeasurementUnits.ToUpper())
            {
                case @"CONDUCTIVITYCOMPENSATION25C":
                    return SensorEntryKey.ConductivityCompensated;
                case @"RESISTIVITYCOMPENSATION25C":
                    return SensorEntryKey.ResistivityCompensated;
                case @"CONDUCTIVITYUNCOMPENSATED":
                case @"RESISTIVITYUNCOMPENSATED":
                    // Uncompensated readings map to the single Uncompensated key, whether the unit
                    // is conductivity or resistivity.
                    return SensorEntryKey.Uncompensated;
                default:
                    throw new InvalidOperationException(@"Unknown measurement unit: " + sensorPart.MeasurementUnits);
            }
        }
    }
}
