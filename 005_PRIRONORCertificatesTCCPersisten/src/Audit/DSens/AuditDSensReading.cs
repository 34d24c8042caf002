using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Audit.DSens
{
    /// <summary>
    /// This class represents the information of a DSens reading.
    /// </summary>
    public class AuditDSensReading
    {
        public long Index { get; set; }
        /// <summary>
        /// Together with MeasurementType, this tells which series of which polarization the reading
        /// belongs to.
        /// </summary>
        public decimal PolarizationValue { get; set; }

        /// <summary>
        /// Written as the enum member name, so renaming a member changes the stored JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public DSensMeasurementTypeDataModel MeasurementType { get; set; }

        /// <summary>
        /// The current value, with its reason; earlier values and reasons are kept in Tracking.
        /// </summary>
        public decimal Value { get; set; }
        public string Reason { get; set; }
        public DateTimeOffset Created { get; set; }

        /// <summary>
        /// Starts empty and is added to in place; it is never replaced.
        /// </summary>
        public Collection<AuditHistoricalDSensReading> Tracking { get; private set; } = new Collection<AuditHistoricalDSensReading>();
    }

    /// <summary>
    /// This class represents the information of a DSens historical reading.
    /// </summary>
    public class AuditHistoricalDSensReading
    {
        /// <summary>
        /// One earlier value of a reading, with its reason and the time it was created.
        /// </summary>
        public decimal Value { get; set; }
        public string Reason { get; set; }
        public DateTimeOffset Created { get; set; }
    }

    /// <summary>
    /// This class represents the information of a DSens test.
    /// </summary>
    public class AuditDSensTest
    {
        /// <summary>
        /// Null until a setup has been assigned.
        /// </summary>
        public AuditTestSetup Setup { get; set; }

        /// <summary>
        /// Filled in place; the list starts empty.
        /// </summary>
        public Collection<AuditDSensReading> Readings { get; private set; } = new Collection<AuditDSensReading>();
    }
}
