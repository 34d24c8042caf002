namespace NorreRo.Dimensioning.Model.Test
{
    using System;
    using PRIRONOR.Certificates.Common.Models;

    [Serializable]
    public class DimensionReading : BaseTestReading
    {
        protected DimensionReading()
        {
        }

        /// <summary>
        /// Clones each incoming axis status, so callers can reuse one default reading across many
        /// test points without the points sharing state.
        /// </summary>
        protected DimensionReading(ReadingStatus width, ReadingStatus height, ReadingStatus length)
        {
            Height = height.Clone() as ReadingStatus;
            Width = width.Clone() as ReadingStatus;
            Length = length.Clone() as ReadingStatus;
        }

        /// <summary>
        /// Copy constructor used by Clone; each axis is cloned so the copy never shares
        /// ReadingStatus instances with the source.
        /// </summary>
        protected DimensionReading(DimensionReading other)
        {
            Width = other.Width.Clone() as ReadingStatus;
            Height = other.Height.Clone() as ReadingStatus;
            Length = other.Length.Clone() as ReadingStatus;
        }

        public ReadingStatus Height { get; set; }

        public ReadingStatus Length { get; set; }

        public override IndicationResult StatusOfCollectedReadings  {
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
        /// Readings of any other type are ignored; existing axis objects are updated in place
        /// rather than replaced.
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
        /// Requires all three axes to be non-null on both sides, since Update is called on each.
        /// </summary>
        private void UpdateValues(ReadingStatus width, ReadingStatus height, ReadingStatus length)
        {
            this.Height.Update(height);
            this.Width.Update(width);
            this.Length.Update(length);
        }
    }
}
