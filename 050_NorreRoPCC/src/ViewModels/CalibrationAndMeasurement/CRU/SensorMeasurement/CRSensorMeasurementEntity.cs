/*
 * Represents one compensated or uncompensated conductivity/resistivity reading row, with its
 * deviation, limit and pass/fail logic taken from CompUncompSensorMeasurementEntry. The row's type
 * is fixed at construction. Its caption and the key it is saved under are both derived from the
 * certificate's system definition, by finding the SystemPartManUnitDate named SSDT_Part and
 * reading its MeasurementUnits. The unit must be conductivity or resistivity in any letter case.
 * Caption and key are recomputed on every read, so a change to that part is picked up without
 * rebuilding the entry.
 */
using System;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Models.Calibration;
using PRIRONOR.Certificates.PCC.Models.SystemPart;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU.SensorMeasurement
{
    public class CRSensorMeasurementEntity : CompUncompSensorMeasurementEntry
    {
        public enum CRSensorMeasurementType
        {
            Compensated,
            Uncompensated
        }

        public CRSensorMeasurementEntity(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, CRUCalibrationVM parentVm, CRSensorMeasurementType measurementType)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            MeasurementType = measurementType;
        }

        
        /// <summary>
        /// Set once in the constructor; it selects the Compensated or Uncompensated translation and
        /// the compensated or uncompensated SensorEntryKey.
        /// </summary>
        public CRSensorMeasurementType MeasurementType { get; }

        protected override string GetDisplayName()
        {
            var translationKey = MeasurementType == CRSensorMeasurementType.Compensated ? @"Compensated" : @"Uncompensated";

            // Checked before the lookup so that a missing definition or part surfaces as a
            // described InvalidOperationException rather than a null dereference; GetNameKey
            // repeats the same lookup.
            if (CurrentCertificate.SystemDefinition == null)
                throw new InvalidOperationException("System definition missing");

            // The name match ignores case, and if several parts match, only the first is used.
            var sensorPart = CurrentCertificate.SystemDefinition.SystemParts.OfType<SystemPartManUnitDate>().FirstOrDefault(x => string.Equals(x.Name, "SSDT_Part", StringComparison.InvariantCultureIgnoreCase));

            if (sensorPart == null)
                throw new InvalidOperationException("Missing units definition for Conductivity/Resistivity sensor");

            // ToUpper makes the unit match case-insensitive, e.g. "Conductivity" gives the
            // translated Compensated or Uncompensated text followed by " (µS/cm)".
            switch (sensorPart.MeasurementUnits.ToUpper())
            {
                case @"CONDUCTIVITY":
                    return Translations[translationKey] + " (µS/cm)";
                case @"RESISTIVITY":
                    return Translations[translationKey] + ": (MO-cm)";
                default:
                    throw new InvalidOperationException(@"Unknown measurement unit: " + sensorPart.MeasurementUnits);
            }
        }

        /// <summary>
        /// Maps current state to the entry key for this view model
        /// </summary>
        protected override SensorEntryKey GetNameKey()
        {
            if (CurrentCertificate.SystemDefinition == null)
                throw new InvalidOperationException("System definition missing");

            var sensorPart = CurrentCertificate.SystemDefinition.SystemParts.OfType<SystemPartManUnitDate>().FirstOrDefault(x => string.Equals(x.Name, "SSDT_Part", StringComparison.InvariantCultureIgnoreCase));

            if (sensorPart == null)
                throw new InvalidOperationException("Missing units definition for Conductivity/Resistivity sensor");

            // The key is chosen in two levels, type and then unit, e.g. Uncompensated with unit
            // "resistivity" returns ResistivityUncompensated.
            switch (MeasurementType)
            {
                case CRSensorMeasurementType.Compensated:
                    switch (sensorPart.MeasurementUnits.ToUpper())
                    {
                        case "CONDUCTIVITY":
                            return SensorEntryKey.ConductivityCompensated;
                        case "RESISTIVITY":
                            return SensorEntryKey.ResistivityCompensated;
                        default:
                            throw new InvalidOperationException(@"Unknown measurement unit: " + sensorPart.MeasurementUnits);
                    }
                case CRSensorMeasurementType.Uncompensated:
                    switch (sensorPart.MeasurementUnits.ToUpper())
                    {
                        case "CONDUCTIVITY":
                            return SensorEntryKey.ConductivityUncompensated;
                        case "RESISTIVITY":
                            return SensorEntryKey.ResistivityUncompensated;
                        default:
                            throw new InvalidOperationException(@"Unknown measurement unit: " + sensorPart.MeasurementUnits);
                    }
                default:
                    // Only reachable if MeasurementType holds a value outside the two enum
                    // members.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
