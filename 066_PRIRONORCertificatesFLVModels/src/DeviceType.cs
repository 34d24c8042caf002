namespace PRIRONOR.Certificates.FLV.Models {

    /// <summary>
    /// Values are implicit and follow declaration order, so reordering changes stored data.
    /// </summary>
    public enum DeviceType {
        StandardNaWI,
        CheckoutScale,
        TruckScale,
        ClassIAndClassII,
        ClassIIIAndClassIV
    }
}
