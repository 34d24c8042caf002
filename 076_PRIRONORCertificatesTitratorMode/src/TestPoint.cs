/*
 * Models a test point with a formatted nominal value, a unit and two readings, one as found and
 * one as left, on top of the order kept by BaseTestPoint. Readings are cloned whenever a point is
 * built, copied or updated, so no two points share reading objects. UpdateValues copies only the
 * requested side from another point. GetResultForOption returns the tolerance result of the
 * requested side's reading. The XmlInclude attributes register the derived point types for XML
 * serialization.
 */
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Titrator.Models
{
    [Serializable]
    [XmlInclude(typeof(ConductivityTestPoint))]
    [XmlInclude(typeof(PhSensorInputTestPoint))]
    [XmlInclude(typeof(SourceInputTestPoint))]
    [XmlInclude(typeof(GeneratorCurrentTestPoint))]
    public class TestPoint : BaseTestPoint
    {
        /// <summary>
        /// Empty is one shared instance from the parameterless constructor, so its value, unit and
        /// readings are null.
        /// </summary>
        public static readonly TestPoint Empty = new TestPoint();

        #region Constructor

        public TestPoint()
        {
        }

        public TestPoint(int testPointOrder,
                         double? testPointValue,
                         string testPointValueFormatString,
                         string unitOfMeasure,
                         BaseTestPointReading reading) : base(testPointOrder)
        {
            UnitOfMeasure = unitOfMeasure;

            TestPointValue = new NumberDisplay(testPointValue, testPointValueFormatString);

            // Each side gets its own clone of reading, so editing one side leaves the other side
            // and the caller's object untouched. A null reading throws here.
            AsFoundReading = reading.Clone() as BaseTestPointReading;

            AsLeftReading = reading.Clone() as BaseTestPointReading;
        }

        protected TestPoint(TestPoint other)
            : base(other)
        {
            UnitOfMeasure = other.UnitOfMeasure;

            if (other.TestPointValue != null)
                TestPointValue = other.TestPointValue.Clone() as NumberDisplay;

            if (other.AsFoundReading != null)
                AsFoundReading = other.AsFoundReading.Clone() as BaseTestPointReading;

            if (other.AsLeftReading != null)
                AsLeftReading = other.AsLeftReading.Clone() as BaseTestPointReading;
        }

        #endregion

        #region Public Properties

        public NumberDisplay TestPointValue { get; set; }

        public string UnitOfMeasure { get; set; }

        public BaseTestPointReading AsFoundReading { get; set; }

        public BaseTestPointReading AsLeftReading { get; set; }

        [XmlIgnore]
        private string DebuggerDisplay =>
            $"{nameof(TestPointOrder)}: {TestPointOrder}; " +
            $"{nameof(TestPointValue)}: {TestPointValue}; " +
            $"{nameof(UnitOfMeasure)}: {UnitOfMeasure}; " +
            $"{nameof(AsFoundReading)}: {AsFoundReading}; " +
            $"{nameof(AsLeftReading)}: {AsLeftReading}";

        #endregion

        #region Methods

        override public IndicationResult GetResultForOption(Options option)
        {
            // As found is checked first, so an option with both flags set returns the as-found
            // result when that reading is a TestPointReading.
            if (option.HasFlag(Options.PerformedAsFound))
            {
                var testPointReading = AsFoundReading as TestPointReading;
                if (testPointReading != null) return testPointReading.ToleranceResult;
            }

            if (option.HasFlag(Options.AsLeft))
            {
                var testPointReading = AsLeftReading as TestPointReading;
                if (testPointReading != null) return testPointReading.ToleranceResult;
            }

            // This is also reached when the requested reading is null or is not a
            // TestPointReading.
            throw new NotImplementedException(
                    string.Format("Handling of {0} is not implemented", option));
        }

        #endregion

        #region ICloneable Methods

        public override Object Clone()
        {
            return new TestPoint(this);
        }

        #endregion

        #region IUpdateValues Methods

        override public void UpdateValues(bool asLeft, BaseTestPoint testPoint)
        {
            var typedTestPoint = testPoint as TestPoint;
            if (typedTestPoint == null)
            {
                throw new ArgumentException("Invalid type of testPoint argument - expecting TestPoint type", "testPoint");
            }

            // Only the requested side changes and the other keeps its earlier value. The source
            // point's reading for that side must not be null.
            if (asLeft)
            {
                AsLeftReading = typedTestPoint.AsLeftReading.Clone() as BaseTestPointReading;
                return;
            }

            AsFoundReading = typedTestPoint.AsFoundReading.Clone() as BaseTestPointReading;
        }

        #endregion

    }
}
