/*
 * Extends a displayed decimal with an indication number, an optional range number, a source and a
 * timestamp.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.EP.Storage.Models.Common
{
    [XmlInclude(typeof(HistoricalIndication))]
    [XmlInclude(typeof(TrackableIndication))]
    [Serializable]
    public class Indication : DecimalDisplay
    {
        public int IndicationNumber { get; set; }

        public int? RangeNo { get; set; }

        [XmlElement("TimeStamp")]
        public string TimeStampForXml
        {
            // The "o" format keeps the offset and full precision, so parsing the text gives back
            // the same value.
            get => TimeStamp.ToString("o");
            // Uses the invariant culture so the text reads the same under any machine locale;
            // malformed text throws.
            set => TimeStamp = DateTimeOffset.Parse(value, CultureInfo.InvariantCulture);
        }

        [XmlIgnore]
        public DateTimeOffset TimeStamp { get; set; }

        public ValueSource Source { get; set; }
    }
}
