namespace PRIRONOR.Certificates.FLV.Models {

    /// <summary>
    /// Values are implicit and follow declaration order, so reordering changes stored data.
    /// </summary>
    public enum DeviceType {
        StandardNaWI,
        CheckoutScale,
        TruckScale,
        ClassIAndClassII,
        ClassIIIAndClassIV,
        // Kinds the device type screen of another version names, added at the end; a point of
        // sale is a checkout scale, a weighbridge a truck scale.
        Hopper,
        Sampling,
        Static,
        TaxDevice,
        Point_of_Sale = CheckoutScale,
        Weighbridge = TruckScale
    }
}
