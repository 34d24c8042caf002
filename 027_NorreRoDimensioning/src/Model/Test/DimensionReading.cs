/*
 * Holds the width, height and length statuses of one dimensioning test point as a BaseTestReading
 * whose collected status is computed from the three axes. Constructors and Clone give each reading
 * its own axis objects by cloning them. Update instead keeps the existing axis objects and copies
 * the other reading's values into them through each axis's own Update.
 */
namespace NorreRo.Dimensioning.Model.Test
{
    using System;
    using System.Linq;
    using PRIRONOR.Certificates.Common.Models;

    [Serializable]
    public class DimensionReading : BaseTestReading
    {
        protected DimensionReading()
        {
        }

        /// <summary>
        /// Each argument is cloned, so later changes to the caller's objects do not reach this
        /// reading. A null argument throws when Clone is called on it.
        /// </summary>
        protected DimensionReading(ReadingStatus width, ReadingStatus height, ReadingStatus length)
        {
            Height = height.Clone() as ReadingStatus;
            Width = width.Clone() as ReadingStatus;
            Length = length.Clone() as ReadingStatus;
        }

        protected DimensionReading(DimensionReading other)
        {
            Width = other.Width.Clone() as ReadingStatus;
            Height = other.Height.Clone() as ReadingStatus;
            Length = other.Length.Clone() as ReadingStatus;
        }

        public ReadingStatus Height { get; set; }

        public ReadingStatus Length { get; set; }

        /// <summary>
        /// Derived from the three axes, as in 064's DimensionReading: an axis not collected makes
        /// the reading not collected, then a failed axis fails it. The setter drops the value.
        /// </summary>
        public override IndicationResult StatusOfCollectedReadings  {
            get {
                // A null axis counts as NotCollected instead of throwing.
                var statuses = new[] { Width, Height, Length }.Select(r => r?.Status ?? IndicationResult.NotCollected).ToList();
                if (statuses.Contains(IndicationResult.NotCollected)) return IndicationResult.NotCollected;
                if (statuses.Contains(IndicationResult.Fail)) return IndicationResult.Fail;
                // Reached only when no axis is NotCollected or Fail, and returns the first status
                // other than Pass. So Pass, NotTested, Pass gives NotTested, and all Pass gives
                // Pass.
                return statuses.Where(s => s != IndicationResult.Pass).DefaultIfEmpty(IndicationResult.Pass).First();
            }
            set {
                
            }
        }
        
        public ReadingStatus Width { get; set; }
        
        public static DimensionReading InitializeReading(ReadingStatus width, ReadingStatus height, ReadingStatus length)
        {
            return new DimensionReading(width, height, length);
        }

        public override object Clone()
        {
            return new DimensionReading(this);
        }

        /// <summary>
        /// A reading of any other type is ignored without error.
        /// </summary>
        public override void Update(BaseTestReading reading)
        {
            var x = reading as DimensionReading;
            if (x != null)
            {
                this.UpdateValues(x.Width, x.Height, x.Length);
            }
        }

        /// <summary>
        /// Values go into the existing axis objects rather than replacing them. A null axis on
        /// either reading throws.
        /// </summary>
        private void UpdateValues(ReadingStatus width, ReadingStatus height, ReadingStatus length)
        {
            this.Height.Update(height);
            this.Width.Update(width);
            this.Length.Update(length);
        }
    }
}
