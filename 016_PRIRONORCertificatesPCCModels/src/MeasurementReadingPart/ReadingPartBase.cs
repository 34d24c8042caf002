using System.Xml.Serialization;

namespace PRIRONOR.Certificates.PCC.Models.MeasurementReadingPart
{
    /// <summary>
    /// Base of the parts listed on the measurement units screen; each subtype is listed in XmlInclude
    /// so a base-typed list round-trips.
    /// </summary>
    [System.Serializable]
    [XmlInclude(typeof(MeasurementReadingPartModel))]
    [XmlInclude(typeof(MeasurementReadingPartReading))]
    public class ReadingPartBase
    {
        public string Name { get; set; }

        public string Section { get; set; }
    }
}
