/*
 * Records how long one screen was shown, along with its events and an optional test reference. The
 * typed StartTime, EndTime and Elapsed fields are hidden from JSON. String properties that use the
 * same JSON names stand in for them, with round-trip "o" text for the timestamps and the invariant
 * culture for parsing.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Globalization;
using Newtonsoft.Json;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Audit
{
    /// <summary>
    /// This class contains the information of the time spent on each screen of Certificate UI.
    /// </summary>
    public class ScreenTimeLog
    {
        public string Screen { get; set; }

        public ReadOnlyCollection<ScreenTimeEventsLog> Events { get; set; } = Array.Empty<ScreenTimeEventsLog>().ToList().AsReadOnly();

        [JsonIgnore]
        public DateTimeOffset StartTime { get; set; }

        [JsonIgnore]
        public DateTimeOffset EndTime { get; set; }

        /// <summary>
        /// Stored as given; nothing here derives it from StartTime and EndTime.
        /// </summary>
        [JsonIgnore]
        public TimeSpan Elapsed { get; set; }

        public DeviceTestIdDataModel Test { get; set; }

        /// <summary>
        /// Json.NET calls ShouldSerialize methods by naming convention, so Test is left out of the
        /// output when it is null.
        /// </summary>
        public bool ShouldSerializeTest()
        {
            return Test != null;
        }

        [JsonProperty("StartTime")]
        public string StartTimeForXml
        {
            get => StartTime.ToString("o");
            set => StartTime = DateTimeOffset.Parse(value, CultureInfo.InvariantCulture);
        }

        [JsonProperty("EndTime")]
        public string EndTimeForXml
        {
            get => EndTime.ToString("o");
            set => EndTime = DateTimeOffset.Parse(value, CultureInfo.InvariantCulture);
        }

        [JsonProperty("Elapsed")]
        public string ElapsedForXml
        {
            // Uses TimeSpan's default format, e.g. 00:01:30 for ninety seconds, which the setter's
            // TimeSpan.Parse reads back.
            get => Elapsed.ToString();
            set => Elapsed = TimeSpan.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
