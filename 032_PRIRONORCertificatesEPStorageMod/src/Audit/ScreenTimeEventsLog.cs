/*
 * Names one event on a screen and its time, written to XML as an Event element with two
 * attributes.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Audit;

using System;
using System.Globalization;

[System.Serializable]
[System.Xml.Serialization.XmlType(TypeName = "Event")]
public class ScreenTimeEventsLog {

    [System.Xml.Serialization.XmlAttribute]
    public string Name { get; set; }

    [System.Xml.Serialization.XmlIgnore]
    public DateTimeOffset EventTimeStamp { get; set; }

    /// <summary>
    /// The round-trip "o" text keeps the offset; parsing uses invariant culture and throws on null
    /// or malformed input.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute(AttributeName = "EventTimeStamp")]
    public string EventTimeStampForXml {
        get => EventTimeStamp.ToString("o");
        set => EventTimeStamp = DateTimeOffset.Parse(value, CultureInfo.InvariantCulture);
    }

}
