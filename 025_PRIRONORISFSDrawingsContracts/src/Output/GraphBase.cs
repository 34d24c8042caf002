using System;
using System.Xml.Serialization;

namespace PRIRONOR.ISFS.Drawings.Contracts.Output
{
    /// <seealso cref="System.IDisposable" />
    [Serializable]
    [XmlInclude(typeof(MeasurementUncertaintyGraph))]
    [XmlInclude(typeof(ErrorOfIndicationGraph))]
    [XmlInclude(typeof(EccentricityGraph))]
    [XmlInclude(typeof(RepeatabilityGraph))]
    [XmlInclude(typeof(GwpGraph))]
    public abstract class GraphBase : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphBase" /> class.
        /// </summary>
        public GraphBase()
        {
            // XmlSerializer uses this parameterless constructor, so every instance first gets a
            // fresh id. A TestId element read from XML replaces it afterwards.
            TestId = Guid.NewGuid();
        }

        /// <summary>
        /// Keeps the caller's id, so an output graph can be matched to the test it was drawn for.
        /// </summary>
        public GraphBase(Guid testId)
        {
            TestId = testId;
        }

        /// <summary>
        /// Test Id
        /// </summary>
        [XmlElement(elementName: "TestId")]
        public Guid TestId { get; set; }

        /// <inheritdoc />
        public abstract void Dispose();
    }
}
