/*
 * Two test point types read from lookup XML. TemperatureStabilityTestPoint holds a test value and
 * unit, a limit of error, the models it applies to, and format strings for the displayed value,
 * the value after time and the difference. CarrierGasFlowTestPoint has the same value and limit
 * fields, but uses a flow value format in place of the after-time format and has no model list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorreRo.Titrator.LookupFiles
{
    [System.Xml.Serialization.XmlInclude(typeof (BaseAllowedModel))]
    public class TemperatureStabilityTestPoint : BaseTestPoint
    {
        [System.Xml.Serialization.XmlArrayItem("AllowedModel")]
        public List<BaseAllowedModel> AllowedModels { get; set; }

        public double TestValue { get; set; }
        public string TestValueFormatString { get; set; }
        public string TestValueUnitOfMeasure { get; set; }
        /// <summary>
        /// Nullable elements keep a null format string in the XML as xsi:nil.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string DisplayValueFormatString { get; set; }
        [XmlElement(IsNullable = true)]
        public string DisplayValueAfterTimeFormatString { get; set; }
        [XmlElement(IsNullable = true)]
        public string DifferenceFormatString { get; set; }
        public double LimitOfError { get; set; }
        public string LimitOfErrorFormatString { get; set; }
    }

    /// <summary>
    /// Has no AllowedModels list, unlike the other test point types in this file.
    /// </summary>
    public class CarrierGasFlowTestPoint : BaseTestPoint
    {
        public double TestValue { get; set; }
        public string TestValueFormatString { get; set; }
        public string TestValueUnitOfMeasure { get; set; }
        [XmlElement(IsNullable = true)]
        public string DisplayValueFormatString { get; set; }
        [XmlElement(IsNullable = true)]
        public string FlowValueFormatString { get; set; }
        [XmlElement(IsNullable = true)]
        public string DifferenceFormatString { get; set; }
        public double LimitOfError { get; set; }
        public string LimitOfErrorFormatString { get; set; }
    }
}
