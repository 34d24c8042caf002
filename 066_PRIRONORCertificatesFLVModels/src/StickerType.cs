namespace PRIRONOR.Certificates.FLV.Models {

    /// <summary>
    /// GreenMI78 is zero, so an unset field reads as a green sticker, not None.
    /// </summary>
    public enum StickerType
    {
        GreenMI78, RedMI78, GreyMI78, GreenMTF, None,
        // The names the sticker template resolver gives the same stickers.
        MI78 = GreenMI78, MI78_Failure = RedMI78, MI78_Inactive = GreyMI78, MTF = GreenMTF
    }
}
