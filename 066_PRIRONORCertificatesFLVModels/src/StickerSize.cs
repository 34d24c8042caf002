namespace PRIRONOR.Certificates.FLV.Models {
    /// <summary>
    /// Big is zero and is the default.
    /// </summary>
    public enum StickerSize { Big, Small }
}
