namespace PRIRONOR.Certificates.FLV.Models {
    /// <summary>
    /// YesGreen is zero and is the default.
    /// </summary>
    public enum StickerOption { YesGreen, YesRed, No,
        // The visual exam and results screens of another version answer a present sticker as Yes.
        Yes }
}
