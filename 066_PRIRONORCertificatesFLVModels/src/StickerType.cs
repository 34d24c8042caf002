namespace PRIRONOR.Certificates.FLV.Models {

    /// <summary>
    /// GreenMI78 is zero, so an unset field reads as a green sticker, not None.
    /// </summary>
    public enum StickerType
    {
        GreenMI78, RedMI78, GreyMI78, GreenMTF, None,
        // The names the sticker template resolver gives the same stickers.
        MI78 = GreenMI78, MI78_Failure = RedMI78, MI78_Inactive = GreyMI78, MTF = GreenMTF,
        // The results and sticker printing screens' names of the grey sticker.
        GrayMI78 = GreyMI78, Gray = GreyMI78,
        // The sticker printing screen's sticker for any other result (no green, grey or red one).
        Blue = 5
    }
}
