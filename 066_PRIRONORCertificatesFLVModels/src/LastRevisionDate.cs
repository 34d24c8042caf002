namespace PRIRONOR.Certificates.FLV.Models {

    /// <summary>
    /// Current is zero and is the default.
    /// </summary>
    public enum LastRevisionDate { Current, OutOfDate, InitialInspectionLessThanTwoYears,
        // The answer the visual exam of another version names, added at the end.
        MoreThan7Years }
}
