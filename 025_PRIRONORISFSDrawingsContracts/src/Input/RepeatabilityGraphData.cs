using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PRIRONOR.ISFS.Drawings.Contracts.Input
{
    /// <summary>
    ///     <para>The DTO Model class for Repeatability Graph.</para>
    ///     <para>
    ///         It holds the list of Repeatability test data for the corresponding test points for which the
    ///         repeatability data is to be captured.
    ///     </para>
    /// </summary>
    [Serializable]
    public class RepeatabilityGraphData : ICloneable
    {
        /// <summary>
        /// TestData starts as an empty list, so an instance built for serialization can be filled
        /// without a null check.
        /// </summary>
        public RepeatabilityGraphData() {
            TestData = new List<RepeatabilityTestData>();
        }

        /// <summary>
        /// This chains to the parameterless constructor, so TestData is an empty list and not null.
        /// </summary>
        public RepeatabilityGraphData(Guid testId) : this()
        {
            TestId = testId;
        }

        /// <summary>
        /// This does not chain to another constructor. other.TestData must be non-null, or Select
        /// throws.
        /// </summary>
        private RepeatabilityGraphData(RepeatabilityGraphData other) {
            TestId = other.TestId;
            // Each RepeatabilityTestData is cloned into a new list, so later edits to either
            // object's list or items do not leak into the other.
            TestData =
                new List<RepeatabilityTestData>(other.TestData.Select(x => (RepeatabilityTestData)x.Clone()));

        }

        /// <summary>
        /// Property "TestId" represents Id of the test point which is used to find the corresponding list of deviations.
        /// </summary>
        public Guid TestId { get; set; }

        /// <summary>
        /// Property "TestData" represents list of Repeatability test data for the corresponding test point.
        /// </summary>
        [XmlArray(@"Data")]
        [XmlArrayItem(@"TestData")]
        public List<RepeatabilityTestData> TestData { get; set; }

        #region ICloneable Members
        /// <summary>
        /// Creates a deep copy of the model which can be used for marshalling between a 32 bit and 64 bit dll.
        /// If this is not implemented, this model cannot be marshalled and will result in an exception.
        /// </summary>
        /// <returns>Deep cloned object of this instance.</returns>
        public object Clone()
        {
            return new RepeatabilityGraphData(this);
        }

        #endregion
    }
}
