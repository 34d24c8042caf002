/*
 * Data model for temperature tests, shaped for XmlSerializer. A run holds tests, each records its
 * UniqueOption and one reading per test point, and each reading carries a temperature value, a Ctv
 * and an as-found and an as-left point. Unlike the other test kinds, there are no test subclasses,
 * and point constructors create both Value and Deviation. Tolerance and its result appear only on
 * the manufacturer point, and the customer point inherits them from it.
 */
using PRIRONOR.Certificates.Common.Models;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorreRo.Dkd.Models
{
    public class TemperatureRun
    {
        #region Properties

        /// <summary>
        /// Written as a TemperatureTests wrapper; the list starts empty rather than null.
        /// </summary>
        [XmlArray("TemperatureTests")]
        public List<TemperatureTest> Tests { get; set; }

        #region Constructors

        public TemperatureRun()
        {
            Tests = new List<TemperatureTest>();
        }

        #endregion Constructors

        #endregion Properties
    }

    /// <summary>
    /// Has no subclasses and no XmlInclude, so every test in a run is this single type.
    /// </summary>
    public class TemperatureTest
    {
        #region Properties

        public int Order { get; set; }

        public UniqueOption OptionsPerformed { get; set; }

        [XmlArray("TemperatureReadings")]
        public List<TemperatureReading> Readings { get; set; }

        #region Constructors

        public TemperatureTest()
        {
            Readings = new List<TemperatureReading>();
        }

        #endregion Constructors

        #endregion Properties
    }

    public class TemperatureReading
    {
        #region Properties

        public int TestPoint { get; set; }

        public NumberDisplay TemperatureValue { get; set; }

        public NumberDisplay Ctv { get; set; }

        /// <summary>
        /// Typed as the base point so manufacturer and customer points can be stored; neither side
        /// is created up front.
        /// </summary>
        [XmlElement("TemperatureAsFound")]
        public TemperatureReadingPoint AsFound { get; set; }

        [XmlElement("TemperatureAsLeft")]
        public TemperatureReadingPoint AsLeft { get; set; }

        #region Constructors

        public TemperatureReading()
        {
            TemperatureValue = new NumberDisplay();
            Ctv = new NumberDisplay();
        }

        #endregion Constructors

        #endregion Properties
    }

    /// <summary>
    /// Includes only the manufacturer point directly; the customer point is reached through the
    /// XmlInclude on ManufacturerTemperatureReadingPoint.
    /// </summary>
    [XmlInclude(typeof(ManufacturerTemperatureReadingPoint))]
    public class TemperatureReadingPoint
    {
        #region Properties

        public NumberDisplay Value { get; set; }

        public NumberDisplay Deviation { get; set; }

        #region Constructors

        public TemperatureReadingPoint()
        {
            Value = new NumberDisplay();
            Deviation = new NumberDisplay();
        }

        #endregion Constructors

        #endregion Properties
    }

    /// <summary>
    /// Chains the include so CustomerTemperatureReadingPoint can also appear where a base point is
    /// declared.
    /// </summary>
    [XmlInclude(typeof(CustomerTemperatureReadingPoint))]
    public class ManufacturerTemperatureReadingPoint : TemperatureReadingPoint, IHasTolerance
    {
        #region Properties

        public NumberDisplay Tolerance { get; set; }

        public IndicationResult ToleranceResult { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Adds nothing, but as a separate type the XML type marker records that the point came from a
    /// customer test.
    /// </summary>
    public class CustomerTemperatureReadingPoint : ManufacturerTemperatureReadingPoint
    { }
}
