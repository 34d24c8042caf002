/*
 * Maps a sticker type and size flag to an embedded SVG resource and loads it as a StickerTemplate
 * at the given resolution, returning null when no resource stream is found.
 */
using PRIRONOR.Certificates.FLV.Models;
using System.IO;
using System.Reflection;

namespace NorreRo.FLV.Graphics
{
    public class ResourceStickerTemplateResolver : IStickerTemplateResolver
    {
        public StickerTemplate GeTemplate(StickerType stickerType, bool bigSticker, double pixelsPerInch)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var resourceName = "NorreRo.FLV.Resources.Svg." + ResolveStickerResourceName(stickerType, bigSticker) + ".svg";

            // The stream is disposed when this block exits, so StickerTemplate has to read
            // everything it needs inside its constructor.
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    return null;
                }
                return new StickerTemplate(stream, pixelsPerInch);
            }
        }

        private string ResolveStickerResourceName(StickerType type, bool bigSticker)
        {
            switch (type)
            {
                case StickerType.MI78:
                    // Only MI78 and MTF vary by size; failure and inactive stickers use one
                    // resource whatever bigSticker says.
                    return bigSticker ? "LargeGreenMI78" : "SmallGreenMI78";
                case StickerType.MI78_Failure:
                    return "LargeRedMI78";
                case StickerType.MI78_Inactive:
                    return "GreyMI78";
                case StickerType.MTF:
                    return bigSticker ? "LargeGreenMTF" : "SmallGreenMTF";
                default:
                    return null;
            }
        }
    }
}
