namespace PRIRONOR.Certificates.PCC.Models
{
    /// <summary>
    /// A relay's required and read state with the reading at which it switched.
    /// </summary>
    [System.Serializable]
    public class RelayReadingEntry
    {
        public string Name { get; set; }
        public RelayState? State { get; set; }
        public string Requirement { get; set; }
        public decimal? RelayReadingValue { get; set; }
    }

    public enum RelayState
    {
        Open,
        Closed
    }
}
