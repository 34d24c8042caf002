using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace PRIRONOR.Certificates.Common.Utils
{
    /// <summary>
    /// Shrinks the service provider's logo (a base64 image, as the technician's user attributes
    /// hold it) to fit the certificate header, keeping its aspect ratio. An empty logo, or one
    /// that already fits, is returned as given.
    /// </summary>
    public static class LogoResizer
    {
        public const int MaxWidth = 300;
        public const int MaxHeight = 100;

        public static string ResizeLogoImage(string logo)
        {
            if (string.IsNullOrWhiteSpace(logo))
            {
                return logo;
            }

            using (var input = new MemoryStream(Convert.FromBase64String(logo)))
            using (var image = Image.FromStream(input))
            {
                var scale = Math.Min((double)MaxWidth / image.Width, (double)MaxHeight / image.Height);
                if (scale >= 1)
                {
                    return logo;
                }

                var width = Math.Max(1, (int)Math.Round(image.Width * scale));
                var height = Math.Max(1, (int)Math.Round(image.Height * scale));
                using (var resized = new Bitmap(width, height))
                using (var graphics = Graphics.FromImage(resized))
                using (var output = new MemoryStream())
                {
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(image, 0, 0, width, height);
                    resized.Save(output, ImageFormat.Png);
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }
    }
}
