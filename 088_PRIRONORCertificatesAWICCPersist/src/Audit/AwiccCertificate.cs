using System;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;

using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.NAWIControlInstrument;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests;

using Newtonsoft.Json;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Audit
{
    /// <summary>
    /// The time log of the screens
    /// </summary>
    public class AwiccCertificate
    {
        /// <summary>
        /// Gets/sets the flag that identifies samples
        /// </summary>
        public bool IsSample { get; set; }

        /// <summary>
        /// Gets/sets the certificate code
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Gets/sets the Service Provider name
        /// </summary>
        public string ServiceProvider { get; set; }

        /// <summary>
        /// Gets/sets the flag that identifies if certificate was cancelled
        /// </summary>
        public bool Canceled { get; set; }

        /// <summary>
        /// Gets/sets the creation time of the certificate audit log
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// Gets/sets the time when the certificate state was set to completed.
        /// </summary>
        public DateTime Completed { get; set; }

        /// <summary>
        /// Gets/sets the test execution summary.
        /// </summary>
        public TestExecution TestExecution { get; set; }

        /// <summary>
        /// Gets/sets the NAWI control certificate audit data.
        /// </summary>
        public NAWIControlInstrumentAudit NAWIControlInstrument { get; set; }

        /// <summary>
        /// Gets all the screens that where logged.
        /// </summary>
        /// <remarks>Access this collection and add screen time logs.</remarks>
        public Collection<ScreenTimeLog> Screens { get; private set; } = new Collection<ScreenTimeLog>();
    }

    /// <summary>
    /// Stores a screen elapsed time.
    /// </summary>
    [DataContract(Name = "Screen")]
    public class ScreenTimeLog
    {
        /// <summary>
        /// The name of the screen.
        /// </summary>
        [DataMember]
        public string Screen { get; set; }

        /// <summary>
        /// The test identifier, if the event happened in the context of a test.
        /// </summary>
        [DataMember]
        public TestId TestId { get; set; }

        /// <summary>
        /// The time the screen was viewed.
        /// </summary>
        [JsonIgnore]
        public DateTimeOffset StartTime { get; set; }

        /// <summary>
        /// The time the screen was closed. 
        /// </summary>
        [JsonIgnore]
        public DateTimeOffset EndTime { get; set; }

        /// <summary>
        /// The time elapsed interacting with the screen.
        /// </summary>
        [JsonIgnore]
        public TimeSpan Elapsed { get; set; }

        /// <summary>
        /// The time the screen is viewed.
        /// </summary>
        [DataMember(Name = "StartTime")]
        public string StartTimeForXml
        {
            // The round-trip "o" format keeps the offset and full tick precision, so the setter
            // can restore the same instant.
            get { return this.StartTime.ToString("o"); }
            // Parsing with the invariant culture keeps the stored text readable on a machine with
            // any regional settings; a malformed string throws FormatException.
            set { this.StartTime = DateTimeOffset.Parse(value, System.Globalization.CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The time the screen was closed. 
        /// </summary>
        [DataMember(Name = "EndTime")]
        public string EndTimeForXml
        {
            // Same round-trip format as StartTimeForXml, so start and end times survive XML
            // serialization unchanged.
            get { return this.EndTime.ToString("o"); }
            // A null or malformed value throws here, so an XML file with a damaged EndTime fails
            // to load.
            set { this.EndTime = DateTimeOffset.Parse(value, System.Globalization.CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The time elapsed interacting with the screen.
        /// </summary>
        [DataMember(Name = "Elapsed")]
        public string ElapsedForXml
        {
            // The constant "c" form, for example "00:01:30.5000000", which TimeSpan.Parse reads
            // back with the invariant culture.
            get { return this.Elapsed.ToString(); }
            // Hours above 23 are not accepted as hours, so elapsed times of a day or more rely on
            // the day part "d.hh:mm:ss" that ToString writes.
            set { this.Elapsed = TimeSpan.Parse(value, System.Globalization.CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Newtonsoft.Json calls this by naming convention and leaves TestId out of the JSON for
        /// screens logged outside a test; the DataContract serializer ignores it.
        /// </summary>
        public bool ShouldSerializeTestId()
        {
            return this.TestId != null;
        }

        /// <summary>
        /// The events that occurred during the screen interaction.
        /// </summary>
        [DataMember]
        public Collection<ScreenTimeEventsLog> Events { get; set; } = new Collection<ScreenTimeEventsLog>();
    }

    /// <summary>
    /// Stores the description and timestamp of an notable screen event.
    /// </summary>
    [DataContract(Name = "Event")]
    public class ScreenTimeEventsLog
    {
        /// <summary>
        /// The event name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// The time the event happened.
        /// </summary>
        [JsonIgnore]
        public DateTimeOffset EventTimeStamp { get; set; }

        /// <summary>
        /// Time the event happened.
        /// </summary>
        [DataMember(Name = "EventTimeStamp")]
        public string EventTimeStampForXml
        {
            get { return this.EventTimeStamp.ToString("o"); }
            set { this.EventTimeStamp = DateTimeOffset.Parse(value, System.Globalization.CultureInfo.InvariantCulture); }
        }
    }

    /// <summary>
    /// Data identifies a test instance.
    /// </summary>
    [DataContract(Name = "TestId")]
    public class TestId
    {
        /// <summary>
        /// The article the test is under.
        /// </summary>
        [DataMember]
        public string ArticleId { get; set; }

        /// <summary>
        /// The stage (Initial, As Found, As Left or Final).
        /// </summary>
        [DataMember]
        public string Stage { get; set; }

        /// <summary>
        /// The scale lane number.
        /// </summary>
        [DataMember]
        public int LaneNumber { get; set; }

        /// <summary>
        /// The conveyor number.
        /// </summary>
        [DataMember]
        public int ConveyorNumber { get; set; }
    }
}
