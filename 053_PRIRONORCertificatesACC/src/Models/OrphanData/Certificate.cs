/*
 * Describes the orphan data kept for an ACC certificate. For eccentricity, error of indication and
 * repeatability it keeps a collection of tests, each identified by stage and order. Each test
 * holds indications with a position, value, range, audit reason and confirm time, plus a tracking
 * collection of historical entries. Collections are initialized inline, so a new object has empty
 * collections rather than null. Confirm times travel in XML as round-trip strings through a
 * serialized twin property.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Contracts;
using Options = PRIRONOR.Certificates.Common.Models.Options;

namespace PRIRONOR.Certificates.ACC.Models.OrphanData
{
    public sealed class AccCertificate
    {
        public string CertificateId { get; set; }

        /// <summary>
        /// Reason recorded for a manual capture method change, held as an enum value plus free
        /// text.
        /// </summary>
        public CaptureMethodChangeReason ManualCaptureMethodReason { get; set; }
        public Collection<EccentricityTestOrphanData> Eccentricity { get; set; } = new Collection<EccentricityTestOrphanData>();
        public Collection<ErrorOfIndicationTestOrphanData> ErrorOfIndication { get; set; } = new Collection<ErrorOfIndicationTestOrphanData>();
        public Collection<RepeatabilityTestOrphanData> Repeatability { get; set; } = new Collection<RepeatabilityTestOrphanData>();
    }


    public class CaptureMethodChangeReason
    {
        public CaptureMethodChangeReasonEnum Value { get; set; }
        public string Description { get; set; }
    }

    public sealed class EccentricityTestOrphanData
    {
        public Options Stage { get; set; }
        public int Order { get; set; }
        public Collection<IndicationOrphanData> Indications { get; set; } = new Collection<IndicationOrphanData>();
    }

    public sealed class ErrorOfIndicationTestOrphanData
    {
        public Options Stage { get; set; }
        public int Order { get; set; }
        public Collection<IndicationOrphanData> Indications { get; set; } = new Collection<IndicationOrphanData>();
    }

    /// <summary>
    /// XmlInclude lets a Reason property hold a LimitAuditReason and round-trip it through XML
    /// together with its Limit.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(LimitAuditReason))]
    public class IndicationAuditReason{
        public ValueChangeReason Value { get; set; }
        public string Description { get; set; }
    }
    public sealed class LimitAuditReason : IndicationAuditReason
    {
        /// <summary>
        /// Nullable, so a limit reason can exist without a limit value.
        /// </summary>
        public int? Limit { get; set; }
    }
    public sealed class IndicationHistoricalOrphanData
    {
        public NumberDisplay Value { get; set; }

        public int RangeNumber { get; set; }

        public IndicationAuditReason Reason { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public DateTimeOffset ConfirmTime { get; set; }

        [System.Xml.Serialization.XmlElement("ConfirmTime")]
        public string ConfirmTimeSerialized
        {
            // The "o" format keeps the offset; a time that was never set is written as
            // DateTimeOffset.MinValue.
            get => ConfirmTime.ToString("o");
            set
            {
                // Null or unparsable text is ignored, and ConfirmTime keeps its value, which is
                // MinValue on a new object.
                if (DateTimeOffset.TryParse(value, out DateTimeOffset confDate))
                {
                    ConfirmTime = confDate;
                }

            }
        }
    }
    public sealed class IndicationOrphanData
    {
        public int Position { get; set; }
        public NumberDisplay Value { get; set; }
        public int RangeNumber { get; set; }
        public IndicationAuditReason Reason { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public DateTimeOffset ConfirmTime { get; set; }

        [System.Xml.Serialization.XmlElement("ConfirmTime")]
        public string ConfirmTimeSerialized
        {
            get => ConfirmTime.ToString("o");
            set
            {
                // Same lenient parsing as the historical entry: invalid text keeps the earlier
                // time.
                if (DateTimeOffset.TryParse(value, out DateTimeOffset confDate))
                {
                    ConfirmTime = confDate;
                }

            }
        }
        /// <summary>
        /// Holds historical entries for this indication, each with its own value, range, reason and
        /// confirm time.
        /// </summary>
        public Collection<IndicationHistoricalOrphanData> Tracking { get; set; } = new Collection<IndicationHistoricalOrphanData>();
    }

    public sealed class RepeatabilityTestOrphanData
    {
        public Options Stage { get; set; }
        public int Order { get; set; }
        public Collection<IndicationOrphanData> Indications { get; set; } = new Collection<IndicationOrphanData>();
    }
}
