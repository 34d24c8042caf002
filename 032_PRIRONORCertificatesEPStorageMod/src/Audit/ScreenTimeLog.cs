/*
 * Times one screen visit with its start, end and elapsed time and the events inside it, serialized
 * as a Screen element named by its Screen attribute.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Audit;

using PRIRONOR.Certificates.EP.Storage.Models.Common;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml.Serialization;

[System.Serializable]
[XmlType(TypeName = "Screen")]
public class ScreenTimeLog {

    #region Collections

    public Collection<ScreenTimeEventsLog> Events { get; init; } = new();

    #endregion

    #region Simple Properties

    [XmlAttribute]
    public string Screen { get; set; }

    public CertificateStage Stage { get; set; }

    public Guid TestId { get; set; }

    /// <summary>
    /// Stage and TestId are both written only when TestId is set, so a screen outside any test
    /// reads back with Stage at None.
    /// </summary>
    public bool ShouldSerializeStage() {
        return TestId != Guid.Empty;
    }

    public bool ShouldSerializeTestId() {
        return TestId != Guid.Empty;
    }

    [XmlIgnore]
    public DateTimeOffset StartTime { get; set; }

    [XmlIgnore]
    public DateTimeOffset EndTime { get; set; }

    [XmlIgnore]
    public TimeSpan Elapsed { get; set; }

    [XmlElement("StartTime")]
    public string StartTimeForXml {
        get => StartTime.ToString("o");
        set => StartTime = DateTimeOffset.Parse(value, CultureInfo.InvariantCulture);
    }

    [XmlElement("EndTime")]
    public string EndTimeForXml {
        get => EndTime.ToString("o");
        set => EndTime = DateTimeOffset.Parse(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Elapsed is stored separately and is not derived from StartTime and EndTime;
    /// TimeSpan.ToString gives, for example, "01:02:03", which TimeSpan.Parse reads back.
    /// </summary>
    [XmlElement("Elapsed")]
    public string ElapsedForXml {
        get => Elapsed.ToString();
        set => Elapsed = TimeSpan.Parse(value, CultureInfo.InvariantCulture);
    }

    #endregion

}
