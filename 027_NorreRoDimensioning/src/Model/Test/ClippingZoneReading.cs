/*
 * Wraps a single ReadingStatus as a clipping-zone test reading. The two factories start from a
 * default or a given result, and they and Clone store a clone of the source ReadingStatus rather
 * than the source instance itself; Update then merges another clipping reading's status into the
 * one held here.
 */
namespace NorreRo.Dimensioning.Model.Test
{
    using System;

    using PRIRONOR.Certificates.Common.Models;

    [Serializable]
    public class ClippingZoneReading : BaseTestReading
    {
        #region Constructors and Destructors

        private ClippingZoneReading(ReadingStatus reading)
        {
            this.Reading = reading.Clone() as ReadingStatus;
        }
        
        private ClippingZoneReading(ClippingZoneReading other)
        {
            this.Reading = other.Reading.Clone() as ReadingStatus;
        }
        private ClippingZoneReading()
        {
        }
        #endregion Constructors and Destructors

        #region Main operations
        public static ClippingZoneReading InitializeDefaultClippingZoneReading()
        {
            return new ClippingZoneReading(ReadingStatus.InitializeDefaultReading());
        }

        public static ClippingZoneReading InitializeClippingZoneReading(IndicationResult result)
        {
            return new ClippingZoneReading(ReadingStatus.InitializeReading(result));
        }

        #endregion Main operations

        #region Public Properties

        public ReadingStatus Reading { get; set; }
        /// <summary>
        /// Status comes straight from Reading; assignments are ignored.
        /// </summary>
        public override IndicationResult StatusOfCollectedReadings { get { return this.Reading.Status; } set { } }
        #endregion Public Properties

        #region Public Methods

        public override object Clone()
        {
            return new ClippingZoneReading(this);
        }

        public override void Update(BaseTestReading reading)
        {
            // Readings of any other subtype, and null, fail the as-cast and are skipped without
            // effect.
            var clippingZoneReading = reading as ClippingZoneReading;
            if (clippingZoneReading != null)
            {
                this.Reading.Update(clippingZoneReading.Reading);
            }
        }
        #endregion Public Methods
    }
}
