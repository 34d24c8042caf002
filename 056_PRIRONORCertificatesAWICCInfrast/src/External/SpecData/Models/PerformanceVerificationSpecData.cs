/*
 * Maps performance-verification questions for XmlSerializer: each Question element carries
 * Category and Key attributes and its answer as text.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public sealed class PerformanceVerificationSpecData
{
    /// <summary>
    /// Each item is written as a repeated Question element directly under the parent, with no
    /// wrapping list element.
    /// </summary>
    [XmlElement("Question")]
    public Collection<PerformanceVerificationQuestionSpecData>? Questions { get; set; }
}

[Serializable]
public sealed class PerformanceVerificationQuestionSpecData
{
    /// <summary>
    /// Read from the Category attribute, so the XML name does not follow the property name.
    /// </summary>
    [XmlAttribute("Category")]
    public string? Header { get; set; }

    [XmlAttribute]
    public string? Key { get; set; }

    [XmlText]
    public string? Answer { get; set; }
}
