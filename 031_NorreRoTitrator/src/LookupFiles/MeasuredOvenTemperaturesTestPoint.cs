/*
 * Test point read from lookup XML. It holds a test value and its unit, a limit of error, the
 * models it applies to, and format strings for the displayed value, the actual value and the
 * difference.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorreRo.Titrator.LookupFiles
{
    [System.Xml.Serialization.XmlInclude(typeof (BaseAllowedModel))]
    public class MeasuredOvenTemperaturesTestPoint : BaseTestPoint
    {
        [System.Xml.Serialization.XmlArrayItem("AllowedModel")]
        public List<BaseAllowedModel> AllowedModels { get; set; }

        public double TestValue { get; set; }
        public string TestValueFormatString { get; set; }
        public string TestValueUnitOfMeasure { get; set; }
        /// <summary>
        /// IsNullable writes a null string as an xsi:nil element instead of omitting it.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string DisplayValueFormatString { get; set; }
        [XmlElement(IsNullable = true)]
        public string ActualValueFormatString { get; set; }
        [XmlElement(IsNullable = true)]
        public string DifferenceFormatString { get; set; }
        public double LimitOfError { get; set; }
        public string LimitOfErrorFormatString { get; set; }
    }
}
