using System;
using System.Globalization;
using Newtonsoft.Json;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Audit
{
    /// <summary>
    /// This class contains the information of the time spent on each screen of Certificate UI.
    /// </summary>
    public class ScreenTimeEventsLog
    {
        public string Name { get; set; }

        [JsonIgnore]
        public DateTimeOffset EventTimeStamp { get; set; }

        [JsonProperty("EventTimeStamp")]
        public string EventTimeStampForXml
        {
            // The "o" format keeps the offset and fractional seconds, so the value comes back
            // unchanged when read.
            get => EventTimeStamp.ToString("o");
            // An invalid or null string makes Parse throw while the JSON is read.
            set => EventTimeStamp = DateTimeOffset.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
