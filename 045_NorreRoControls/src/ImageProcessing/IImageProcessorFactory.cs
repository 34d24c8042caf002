/*
 * Contract for starting an IImageProcessor chain from an image given as a file path, bytes, GDI+
 * Image, stream, BitmapSource or BitmapFrame.
 */
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;

namespace NorreRo.Controls.ImageProcessing
{
    public interface IImageProcessorFactory
    {
        IImageProcessor CreateProcessor(string sourceImagePath);
        IImageProcessor CreateProcessor(byte[] sourceImageBytes);
        IImageProcessor CreateProcessor(Image sourceImage);
        IImageProcessor CreateProcessor(Stream sourceImageStream);
        IImageProcessor CreateProcessor(BitmapSource sourceImage);
        IImageProcessor CreateProcessor(BitmapFrame sourceImageFrame);
    }
}
