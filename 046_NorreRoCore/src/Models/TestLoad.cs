namespace NorreRo.Core.Models
{
    /// <summary>
    /// A load that a classic certificate's test applies: the nominal load, the range a reading may
    /// lie in, the tare under it, and whether the technician may change the load.
    /// </summary>
    public class TestLoad
    {
        public double? Load { get; set; }

        public double? Min { get; set; }

        public double? Max { get; set; }

        public double? Tare { get; set; }

        public bool IsLocked { get; set; }
    }
}
