using System;
using System.Linq;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.DIM.Models.Test
{
    /// <summary>
    /// A class to defines the dimension (overall) readings used for each test point collected with a Dimensioning Box
    /// </summary>
    [Serializable]
    public class DimensionReading : BaseTestReading
    {
        /// <summary>
        /// A constructor that creates a new empty instance of the <see cref="DimensionReading"/> class.
        /// </summary>
        public DimensionReading() { }

        /// <summary>
        /// A constructor that creates a new instance of the <see cref="DimensionReading"/> class and assigns the <see cref="Width"/>,
        /// <see cref="Height"/>, and <see cref="Length"/> parameters to the properties.
        /// </summary>
        /// <param name="width">The width reading for the test.</param>
        /// <param name="height">The height reading for the test.</param>
        /// <param name="length">The length reading for the test.</param>
        public DimensionReading(ReadingStatus width, ReadingStatus height, ReadingStatus length)
        {
            // The three readings are cloned, so later edits to the caller's objects never reach
            // this reading, and the clone keeps the derived type (Reading or OptionalReading). A
            // null argument throws here.
            Height = height.Clone() as ReadingStatus;
            Width = width.Clone() as ReadingStatus;
            Length = length.Clone() as ReadingStatus;
        }

        /// <summary>
        /// A constructor that creates a new instance of the <see cref="DimensionReading"/> class by copying the data from 
        /// a separate instance of the <see cref="DimensionReading"/> class.
        /// </summary>
        /// <param name="other"></param>
        public DimensionReading(DimensionReading other)
        {
            // Deep copy through each axis's own Clone, so the copy shares no reading objects with
            // the source; a null axis on the source throws.
            Width = other.Width.Clone() as ReadingStatus;
            Height = other.Height.Clone() as ReadingStatus;
            Length = other.Length.Clone() as ReadingStatus;
        }

        /// <summary>
        /// Gets or sets the height reading for the test.
        /// </summary>
        public ReadingStatus Height { get; set; }

        /// <summary>
        /// Gets or sets the length reading for the test.
        /// </summary>
        public ReadingStatus Length { get; set; }

        /// <inheritdoc />
        /// <summary>
        /// The three axes together: not collected while any axis is, failed when any axis failed,
        /// else passed when all passed, else the first axis status that is not a pass.
        /// </summary>
        public override Common.Models.IndicationResult StatusOfCollectedReadings
        {
            get
            {
                var statuses = new[] { Width, Height, Length }
                    .Select(r => r?.Status ?? Common.Models.IndicationResult.NotCollected).ToList();
                if (statuses.Contains(Common.Models.IndicationResult.NotCollected)) return Common.Models.IndicationResult.NotCollected;
                if (statuses.Contains(Common.Models.IndicationResult.Fail)) return Common.Models.IndicationResult.Fail;
                return statuses.Where(s => s != Common.Models.IndicationResult.Pass).DefaultIfEmpty(Common.Models.IndicationResult.Pass).First();
            }
            set { }
        }

        /// <summary>
        /// Gets or sets the width reading for the test.
        /// </summary>
        public ReadingStatus Width { get; set; }

        /// <summary>
        /// Updates the existing axis objects in place rather than replacing them, so references
        /// held elsewhere see the new values. Each axis must be non-null.
        /// </summary>
        private void UpdateValues(ReadingStatus width, ReadingStatus height, ReadingStatus length)
        {
            Height.Update(height);
            Width.Update(width);
            Length.Update(length);
        }

        /// <summary>
        /// A method to initialize a new <see cref="DimensionReading"/> class by assigning the <see cref="Width"/>, <see cref="Height"/>, and 
        /// <see cref="Length"/> parameters to the properties.
        /// </summary>
        /// <param name="width">The width reading for the test.</param>
        /// <param name="height">The height reading for the test.</param>
        /// <param name="length">The length reading for the test.</param>
        /// <returns>A specific instance of the <see cref="DimensionReading"/> class.</returns>
        public static DimensionReading InitializeReading(ReadingStatus width, ReadingStatus height, ReadingStatus length)
        {
            return new DimensionReading(width, height, length);
        }

        /// <summary>
        /// A method to create a clone of the <see cref="DimensionReading"/> class.
        /// </summary>
        /// <returns>A new instance of the <see cref="DimensionReading"/> class that is a clone of the current instance.</returns>
        public override object Clone()
        {
            return new DimensionReading(this);
        }

        /// <summary>
        /// A method to update the current <see cref="DimensionReading"/> class using the specified <see cref="BaseTestReading"/> class.
        /// </summary>
        /// <param name="reading"></param>
        public override void Update(BaseTestReading reading)
        {
            // A reading of any other derived type is ignored without error, leaving every axis
            // unchanged.
            var dimensionReading = reading as DimensionReading;

            if (dimensionReading != null)
            {
                UpdateValues(dimensionReading.Width, dimensionReading.Height, dimensionReading.Length);
            }
        }
    }
}
