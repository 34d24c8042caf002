using System;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.DIM.Models.Test
{
    /// <summary>
    /// A class to define the status as to whether a test was passed or failed.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Status = {Status}")]
    [XmlInclude(typeof(Reading))]
    public class ReadingStatus : ICloneable
    {
        /// <summary>
        /// A constructor that creates an instance of the <see cref="ReadingStatus"/> class by copying the data from a separate instance
        /// of the <see cref="ReadingStatus"/> class.
        /// </summary>
        /// <param name="other"></param>
        public ReadingStatus(ReadingStatus other) : this(other.Status) { }

        /// <summary>
        /// A constructor that creates an instance of the <see cref="ReadingStatus"/> class and assigns the <see cref="Status"/> parameter to the property.
        /// </summary>
        public ReadingStatus()
        {
            // A new reading is NotCollected until a status is set, whereas
            // InitializeDefaultReading starts at Collected.
            Status = IndicationResult.NotCollected;
        }

        /// <summary>
        /// A constructor that creates an instance of the <see cref="ReadingStatus"/> class and assigns the <see cref="Status"/> parameter to the property.
        /// </summary>
        /// <param name="status">The status of the test.</param>
        public ReadingStatus(IndicationResult status)
        {
            Status = status;
        }

        /// <summary>
        /// Gets or sets the calculated status of the <see cref="ReadingStatus"/> class.
        /// </summary>
        public IndicationResult Status { get; set; }

        /// <summary>
        /// A method to create a clone of the <see cref="ReadingStatus"/>.
        /// </summary>
        /// <returns>A new instance of the <see cref="ReadingStatus"/> class that is a clone of the current instance.</returns>
        public virtual object Clone()
        {
            // Derived classes override Clone so that a clone keeps its real type; code that clones
            // through this base type relies on that.
            return new ReadingStatus(this);
        }

        /// <summary>
        /// A method to initialize a new <see cref="ReadingStatus"/> using the specified parameter and using default values for <see cref="Status"/> parameters.
        /// </summary>
        /// <returns>A specific instance of the <see cref="ReadingStatus"/> class.</returns>
        public static ReadingStatus InitializeDefaultReading()
        {
            return new ReadingStatus(IndicationResult.Collected);
        }

        /// <summary>
        /// A method to initialize a new <see cref="ReadingStatus"/> by assigning the <see cref="result"/> parameters to the properties coordinitaing to the parameter name.
        /// </summary>
        /// <param name="result">The calculated status of the reading.</param>
        /// <returns>A specific instance of the <see cref="ReadingStatus"/> class.</returns>
        public static ReadingStatus InitializeReading(IndicationResult result)
        {
            return new ReadingStatus(result);
        }

        /// <summary>
        /// A method to update the current <see cref="ReadingStatus"/> using the specified <see cref="ReadingStatus"/> class.
        /// </summary>
        /// <param name="reading"></param>
        public virtual void Update(ReadingStatus reading)
        {
            // Throws on a null reading; overrides call this first and then copy their own fields.
            Status = reading.Status;
        }
    }
}
