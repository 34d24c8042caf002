/*
 * Resolves a StickerTemplate from sticker type, size choice and pixels per inch.
 */
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.Graphics
{
    public interface IStickerTemplateResolver
    {
        StickerTemplate GeTemplate(StickerType stickerType, bool bigSticker, double pixelsPerInch);
    }
}
