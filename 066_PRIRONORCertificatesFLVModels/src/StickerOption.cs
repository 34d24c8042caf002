namespace PRIRONOR.Certificates.FLV.Models {
    /// <summary>
    /// YesGreen is zero and is the default.
    /// </summary>
    public enum StickerOption { YesGreen, YesRed, No }
}
