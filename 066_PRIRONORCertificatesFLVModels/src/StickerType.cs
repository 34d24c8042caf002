namespace PRIRONOR.Certificates.FLV.Models {

    /// <summary>
    /// GreenMI78 is zero, so an unset field reads as a green sticker, not None.
    /// </summary>
    public enum StickerType { GreenMI78, RedMI78, GreyMI78, GreenMTF, None }
}
