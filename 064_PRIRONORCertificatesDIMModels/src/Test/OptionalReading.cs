using System;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.DIM.Models.Test
{
    /// <summary>
    /// A class to defines an optional test reading (which contains a status indicating if the custom box reading was performed during the test).
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Reading = {ReadingValue.Actual}; Deviation = {Deviation.Actual}; ReadingCollected = {ReadingCollected}")]
    public class OptionalReading : Reading
    {
        /// <summary>
        /// A constructor that creates an instance of the <see cref="OptionalReading"/> class and assigns the <see cref="Reading.ReadingValue"/>,
        /// <see cref="Reading.Deviation"/>, <see cref="ReadingStatus.Status"/> and the <see cref="ReadingCollected"/> parameters to the properties
        /// coordinitaing to the parameter name.
        /// </summary>
        /// <param name="readingFormatString">The string containing format information for the <see cref="Reading.ReadingValue"/>.</param>
        /// <param name="readingValue">The overall dimension value of the <see cref="Reading.ReadingValue"/> for the reading.</param>
        /// <param name="deviation">The amount of deviation from the specific distance reading.</param>
        /// <param name="deviationFormatString">The string containing the format information for the <see cref="Reading.Deviation"/>.</param>
        /// <param name="status">The calculated status of the reading.</param>
        /// <param name="readingCollected">A flag indicating if the reading was collected.</param>
        public OptionalReading(string readingFormatString, double? readingValue, double? deviation,
            string deviationFormatString, IndicationResult status, bool readingCollected) : base(readingFormatString, readingValue,
            deviation, deviationFormatString, status)
        {
            // The other readings start with ReadingCollected set, while the parameterless
            // constructor used for deserialization also sets it to true before the stored value is
            // read.
            ReadingCollected = readingCollected;
        }

        /// <summary>
        /// A constructor that creates an instance of the <see cref="OptionalReading"/> class.
        /// </summary>
        public OptionalReading()
        {
            // Defaults to true so a reading loaded without this field counts as collected.
            ReadingCollected = true;
        }

        /// <summary>
        /// A constructor that creates an instance of the <see cref="OptionalReading"/> class by copying the data from a separate instance
        /// of the <see cref="OptionalReading"/> class.
        /// </summary>
        /// <param name="other"></param>
        public OptionalReading(OptionalReading other) : base(other)
        {
            ReadingCollected = other.ReadingCollected;
        }

        /// <summary>
        /// Gets or sets the status as to whether the optional reading was collected.
        /// </summary>
        public bool ReadingCollected { get; set; }

        /// <summary>
        /// A method to initialize a new <see cref="OptionalReading"/> using the specified parameters and using default values for the <see cref="Reading.Deviation"/>,
        /// <see cref="Reading.Deviation"/> and <see cref="ReadingStatus.Status"/> parameters.
        /// </summary>
        /// <param name="readingFormatString">The string containing format information for the <see cref="Reading.ReadingValue"/>.</param>
        /// <param name="readingValue">The overall dimension value of the <see cref="Reading.ReadingValue"/> for the reading.</param>
        /// <returns>A specific instance of the <see cref="OptionalReading"/> class.</returns>
        public static OptionalReading InitializeDefaultOptionalReading(string readingFormatString, double readingValue)
        {
            // Deviation starts at 0 and uses the same format as the reading value, and the status
            // starts as Collected.
            return new OptionalReading(readingFormatString, readingValue, 0, readingFormatString, IndicationResult.Collected, true);
        }

        /// <summary>
        /// A method to initialize a new <see cref="OptionalReading"/> using the specified parameters and using default values for the <see cref="Reading.Deviation"/>,
        /// <see cref="Reading.Deviation"/> and <see cref="ReadingStatus.Status"/> parameters.
        /// </summary>
        /// <param name="readingFormatString">The string containing format information for the <see cref="Reading.ReadingValue"/>.</param>
        /// <param name="readingValue">The overall dimension value of the <see cref="Reading.ReadingValue"/> for the reading.</param>
        /// <returns>A specific instance of the <see cref="OptionalReading"/> class.</returns>
        public static OptionalReading InitializeDefaultOptionalReadingForCustomBox(string readingFormatString, double? readingValue)
        {
            // Same as InitializeDefaultOptionalReading but takes a nullable value, so a custom box
            // reading can start with no expected value.
            return new OptionalReading(readingFormatString, readingValue, 0, readingFormatString, IndicationResult.Collected, true);
        }

        /// <summary>
        /// A method to initialize a new <see cref="OptionalReading"/> by assigning the <see cref="Reading.ReadingValue"/>,
        /// <see cref="Reading.Deviation"/>, <see cref="ReadingStatus.Status"/> and the <see cref="ReadingCollected"/> parameters to the properties
        /// coordinitaing to the parameter name.
        /// </summary>
        /// <param name="readingFormatString">The string containing format information for the <see cref="Reading.ReadingValue"/>.</param>
        /// <param name="readingValue">The overall dimension value of the <see cref="Reading.ReadingValue"/> for the reading.</param>
        /// <param name="deviation">The amount of deviation from the specific distance reading.</param>
        /// <param name="status">The calculated status of the reading.</param>
        /// <param name="readingCollected">A flag indicating if the reading was collected.</param>
        /// <returns>A specific instance of the <see cref="Reading"/> class.</returns>
        public static OptionalReading InitializeOptionalReading(string readingFormatString, double readingValue, double deviation,
            IndicationResult status, bool readingCollected)
        {
            return new OptionalReading(readingFormatString, readingValue, deviation, readingFormatString, status,
                readingCollected);
        }

        /// <summary>
        /// A method to create a clone of the <see cref="OptionalReading"/>.
        /// </summary>
        /// <returns>A new instance of the <see cref="OptionalReading"/> class that is a clone of the current instance.</returns>
        public override object Clone()
        {
            return new OptionalReading(this);
        }

        /// <summary>
        /// A method to update the current <see cref="OptionalReading"/> using the specified <see cref="ReadingStatus"/> class.
        /// </summary>
        /// <param name="reading"></param>
        public override void Update(ReadingStatus reading)
        {
            // The base update copies status, value and deviation; the flag is copied only when the
            // source is also an OptionalReading, and is otherwise kept.
            base.Update(reading);

            var optionalReading = reading as OptionalReading;
            if (optionalReading != null)
            {
                ReadingCollected = optionalReading.ReadingCollected;
            }
        }
    }
}
