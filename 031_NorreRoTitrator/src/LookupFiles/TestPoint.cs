/*
 * Base types for test points in lookup files. BaseTestPoint carries only an order and, through
 * XmlInclude, names the derived point types so XmlSerializer can read them from a list of
 * BaseTestPoint. TestPoint adds model restrictions, a test value with optional tolerance, an
 * optional reference value and format strings, and registers its own subclasses the same way.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorreRo.Titrator.LookupFiles
{
    /// <summary>
    /// XmlSerializer recognises a derived type under a base-typed member only when it is declared
    /// here or on TestPoint, so each new test point type must be added to one of these lists.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof (RepeatedMeasuredValueTestPoint))]
    [System.Xml.Serialization.XmlInclude(typeof (MeasuredOvenTemperaturesTestPoint))]
    [System.Xml.Serialization.XmlInclude(typeof (TemperatureStabilityTestPoint))]
    [System.Xml.Serialization.XmlInclude(typeof (CarrierGasFlowTestPoint))]
    [System.Xml.Serialization.XmlInclude(typeof(TestPoint))]
    public class BaseTestPoint
    {
        public int Order { get; set; }
    }

    [System.Xml.Serialization.XmlInclude(typeof (ImpedanceTestDetail))]
    [System.Xml.Serialization.XmlInclude(typeof (PolarizedSensorInput))]
    [System.Xml.Serialization.XmlInclude(typeof (OptionalTestPoint))]
    [System.Xml.Serialization.XmlInclude(typeof (RepeatedReadingTestPoint))]
    [System.Xml.Serialization.XmlInclude(typeof(BaseAllowedModel))]
    public class TestPoint : BaseTestPoint
    {
        [System.Xml.Serialization.XmlArrayItem("AllowedModel")]
        public List<BaseAllowedModel> AllowedModels { get; set; }

        public double TestValue { get; set; }
        public string TestValueFormatString { get; set; }
        public string TestValueUnitOfMeasure { get; set; }

        /// <summary>
        /// Tolerance and ReferenceValue may be absent, and null is written as xsi:nil.
        /// </summary>
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public double? Tolerance { get; set; }

        public string ToleranceFormatString { get; set; }

        public string ReadingFormatString { get; set; }

        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public double? ReferenceValue { get; set; }

        public string ReferenceUnitOfMeasure { get; set; }

        public string ReferenceValueFormatString { get; set; }

        public string CalculationsFormatString { get; set; }
    }
}
