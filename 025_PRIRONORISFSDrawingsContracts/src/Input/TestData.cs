using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.DataModels;

namespace PRIRONOR.ISFS.Drawings.Contracts.Input
{
    /// <summary>
    /// This class holds detail of Test data for drawings displayed in Repeatability graph.
    /// </summary>
    [Serializable]
    public abstract class TestData : ICloneable
    {
        public TestData() { }

        /// <summary>
        /// The fields shared by all test data kinds are set here. Derived types pass them through
        /// base(...).
        /// </summary>
        public TestData(Guid testId, string option, TranslatableItem translatedOption, int scaleRangeReadabilityPrecisionInGrams) : this()
        {
            TestId = testId;
            Option = option;
            // The label is cloned so the test data never shares a TranslatableItem with its
            // source. A null translatedOption throws here.
            TranslatedOption = (TranslatableItem)translatedOption.Clone();
            ScaleRangeReadabilityPrecisionInGrams = scaleRangeReadabilityPrecisionInGrams;
        }

        /// <summary>
        /// This copy constructor lets derived types reuse the same cloning path. Clone itself stays
        /// abstract.
        /// </summary>
        private TestData(TestData other) : this(other.TestId, other.Option, other.TranslatedOption, other.ScaleRangeReadabilityPrecisionInGrams)
        {
        }

        /// <summary>
        /// Property "TestId" represents testId to identify the to point set.
        /// </summary>
        [XmlElement(@"TestId")]
        public Guid TestId { get; set; }
        /// <summary>
        /// Property "Option" represents test point type (Repeatability) for drawing.
        /// </summary>
        public string Option { get; set; }
        /// <summary>
        /// Property "TranslatedOption" represents test option (Repeatability) for drawing.
        /// </summary>
        public TranslatableItem TranslatedOption { get; set; }
        /// <summary>
        /// Registered scale readability value is passed as input to drawings
        /// </summary>
        public int ScaleRangeReadabilityPrecisionInGrams { get; set; }
        /// <summary>
        /// The graph scale, scale max value for graph data is defined based on <see cref="ScaleRangeReadabilityPrecisionInGrams"/>.
        /// </summary>
        /// <returns>Returns int value. that defines the maximum Y axis scale value for draw sizes</returns>
        public int GetGraphScaleMaxValue()
        {
            // The threshold is inclusive. For example, a readability of 5 gives a maximum of 4,
            // and 6 gives 10. Zero and negative values also give 4.
            return ScaleRangeReadabilityPrecisionInGrams <= 5 ? 4 : 10;
        }
        /// <summary>
        /// The eccentric graph scale, scale max value for graph data is defined based on <see cref="ScaleRangeReadabilityPrecisionInGrams"/>.
        /// </summary>
        /// <returns>Returns int value. that defines the maximum Y axis scale value for draw sizes</returns>
        public int GetEccentricityGraphScaleMaxValue()
        {
            // The ranges are checked from highest to lowest. A readability of 5 or more gives 40.
            if (ScaleRangeReadabilityPrecisionInGrams > 4)
            {
                return 40;
            }

            // Readabilities of 2, 3 and 4 give 10.
            if (ScaleRangeReadabilityPrecisionInGrams > 1 && ScaleRangeReadabilityPrecisionInGrams <= 4)
            {
                return 10;
            }

            // A readability of 1 or less, including 0 and negative values, gives 6.
            return 6;
        }
        /// <summary>
        /// Property "IsOutsideTolerance" represent boolean value defining if the deviation lies outside tolerance limit or not.
        /// </summary>
        [XmlIgnore]
        public abstract bool IsOutsideTolerance { get; }
        /// <summary>
        /// Creates a deep copy of the model which can be used for marshalling between a 32 bit and 64 bit dll.
        /// If the marshalling is done via this copy method, the target method does not require the [Serializable] attribute.
        /// </summary>
        /// <returns>Returns an exact copy of the current object.</returns>
        public abstract object Clone();
    }
}
