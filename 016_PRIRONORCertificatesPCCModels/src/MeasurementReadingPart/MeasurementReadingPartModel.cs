namespace PRIRONOR.Certificates.PCC.Models.MeasurementReadingPart
{
    /// <summary>
    /// A measuring part (model, serial number) with the resistance and temperature it is read at.
    /// </summary>
    [System.Serializable]
    public class MeasurementReadingPartModel : ReadingPartBase
    {
        public string Model { get; set; }
        public string SerialNumber { get; set; }
        public decimal? ResistanceValue { get; set; }
        public decimal? TemperatureValue { get; set; }
        public string Argument { get; set; }
    }
}
