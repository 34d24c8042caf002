namespace PRIRONOR.Certificates.FLV.Models {
    /// <summary>
    /// Big is zero and is the default.
    /// </summary>
    public enum StickerSize
    {
        Big, Small,
        // The names the results screen and the sticker serial number rules give the sizes (the
        // default big sticker is the normal one).
        Normal = Big, Large = Big, Special = Small
    }
}
