/*
 * Contract for creating a WPF BitmapEncoder for a chosen EncoderType.
 */
using System.Windows.Media.Imaging;

namespace NorreRo.Controls.ImageProcessing
{
    public interface IImageEncoderFactory
    {
        BitmapEncoder CreateEncoder(EncoderType encoderType);
    }
}
