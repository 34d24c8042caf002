/*
 * Represents one measured point of an error-of-indication graph: its test load, deviation,
 * extended uncertainty, their unit texts and whether the point is labelled. It passes zero as the
 * base's readability precision. It reports IsOutsideTolerance as false for every point. Clone goes
 * through the copy constructor, which replays every field into the full constructor.
 */
using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.DataModels;

namespace PRIRONOR.ISFS.Drawings.Contracts.Input
{
    /// <summary>
    /// EoI test data
    /// </summary>
    /// <seealso cref="PRIRONOR.ISFS.Drawings.Contracts.Input.TestData" />
    [Serializable]
    public class ErrorOfIndicationTestData : TestData
    {
        public ErrorOfIndicationTestData()
        {
        }

        /// <summary>
        /// The base receives a fixed zero for readability precision, because this overload takes no
        /// such argument.
        /// </summary>
        public ErrorOfIndicationTestData(
            Guid testId,
            string option,
            TranslatableItem translatedOption,
            double testLoad,
            double deviation,
            double extendedUncertainty,
            string testLoadUom,
            string deviationUnitOfMeasure,
            bool isLabelPoint) : base(testId, option, translatedOption, 0)
        {
            TestLoad = testLoad;
            Deviation = deviation;
            ExtendedUncertainty = extendedUncertainty;
            TestLoadUom = testLoadUom;
            DeviationUnitOfMeasue = deviationUnitOfMeasure;
            IsLabelPoint = isLabelPoint;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the test load.
        /// </summary>
        /// <value>
        /// The test load.
        /// </value>
        [XmlElement(elementName: "EOITestLoad")]
        public double TestLoad { get; set; }

        /// <summary>
        /// Gets or sets the deviation in grams.
        /// </summary>
        /// <value>
        /// The deviation in grams.
        /// </value>
        [XmlElement(elementName: "EOIDeviation")]
        public double Deviation { get; set; }

        public double ExtendedUncertainty { get; set; }

        public string TestLoadUom { get; set; }

        public string DeviationUnitOfMeasue { get; set; }

        public bool IsLabelPoint { get; set; }

        /// <summary>
        /// Public copy constructor. The translated option is passed on as the same reference, so
        /// whether it gets copied depends on the base constructor.
        /// </summary>
        public ErrorOfIndicationTestData(ErrorOfIndicationTestData other) : this(other.TestId, other.Option, other.TranslatedOption, other.TestLoad, other.Deviation, other.ExtendedUncertainty, other.TestLoadUom, other.DeviationUnitOfMeasue, other.IsLabelPoint) { }

        #endregion

        /// <summary>
        /// Constant and excluded from XML, so deserialized points also never count as outside
        /// tolerance.
        /// </summary>
        [XmlIgnore]
        public override bool IsOutsideTolerance => false;

        public override object Clone()
        {
            // The copy keeps the source's TestId, so both objects carry the same identifier.
            return new ErrorOfIndicationTestData(this);
        }

    }
}
