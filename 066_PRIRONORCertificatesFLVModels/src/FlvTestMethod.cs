namespace PRIRONOR.Certificates.FLV.Models {
    /// <summary>
    /// Values are implicit; Scheet is zero and is the default.
    /// </summary>
    public enum FlvTestMethod { Scheet, EEqualD, OneTenthE, Quickly }
}
