/*
 * Defines encoder kinds and a fluent image-processing contract. Resize, Quality and Encoder each
 * return an IImageProcessor so calls can be chained. ToImage, ToFile, ToStream, ToBitmapFrame and
 * ToBitmapSource then output the result as a GDI+ image, a file, a stream or a WPF bitmap.
 */
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;

namespace NorreRo.Controls.ImageProcessing
{
    public enum EncoderType
    {
        /// <summary>No encoder chosen (the image handler's default: the image is not re-encoded).</summary>
        None = -1,
        Bmp = 0,
        Gif = 1,
        Jpeg = 2,
        Png = 3,
        Tiff = 4,
        Wmp = 5
    }

    public interface IImageProcessor
    {
        IImageProcessor Resize(int width, int height);

        IImageProcessor Quality(int quality);
        IImageProcessor Encoder(EncoderType encoderType);

        Image ToImage();

        void ToFile(string path);
        MemoryStream ToStream();
        BitmapFrame ToBitmapFrame();
        BitmapSource ToBitmapSource();
    }
}
