/*
 * Format strings for a summary of measured values, read from and written to XML. BaseSummary is an
 * empty root whose XmlInclude lets the serializer handle a MeasuredValueSummary wherever a
 * BaseSummary is declared.
 */
using System.Xml.Serialization;

namespace NorreRo.Titrator.LookupFiles
{
    [System.Xml.Serialization.XmlInclude(typeof (MeasuredValueSummary))]
    public class BaseSummary
    {
    }

    public class MeasuredValueSummary : BaseSummary
    {
        /// <summary>
        /// Every property here is marked nullable, so a null format string is kept in the XML as an
        /// xsi:nil element rather than dropped.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string ReferenceAverageFormatString { get; set; }

        [XmlElement(IsNullable = true)]
        public string ReferenceStandardDeviationFormatString { get; set; }

        [XmlElement(IsNullable = true)]
        public string SeriesAverageFormatString { get; set; }
       
        [XmlElement(IsNullable = true)]
        public string SeriesStandardDeviationFormatString { get; set; }
       
        [XmlElement(IsNullable = true)]
        public string VolumeTestedFormatString { get; set; }
       
        [XmlElement(IsNullable = true)]
        public string AbsoluteVolumeFormatString { get; set; }
        
        [XmlElement(IsNullable = true)]
        public string AbsoluteDeviationFormatString { get; set; }
      
        [XmlElement(IsNullable = true)]
        public string StandardDeviationFormatString { get; set; }
    }
}
