namespace PRIRONOR.Certificates.FLV.Models {

    /// <summary>
    /// Current is zero and is the default.
    /// </summary>
    public enum LastRevisionDate { Current, OutOfDate, InitialInspectionLessThanTwoYears }
}
