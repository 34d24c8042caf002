/*
 * Maps each EncoderType value to a new WPF bitmap encoder of the matching format, with a shared
 * Default instance used by ImageProcessor's static Create methods. A fresh encoder is returned on
 * every call, which ImageProcessor needs to re-create its encoder after each save. Values outside
 * the six cases throw ArgumentOutOfRangeException.
 */
using System;
using System.Windows.Media.Imaging;

namespace NorreRo.Controls.ImageProcessing.Impl
{
    public class ImageEncoderFactory : IImageEncoderFactory
    {
        public static readonly IImageEncoderFactory Default = new ImageEncoderFactory();

        public BitmapEncoder CreateEncoder(EncoderType encoderType)
        {
            switch (encoderType)
            {
                case EncoderType.Bmp:
                    return new BmpBitmapEncoder();
                case EncoderType.Gif:
                    return new GifBitmapEncoder();
                case EncoderType.Jpeg:
                    return new JpegBitmapEncoder();
                case EncoderType.Png:
                    return new PngBitmapEncoder();
                case EncoderType.Tiff:
                    return new TiffBitmapEncoder();
                case EncoderType.Wmp:
                    return new WmpBitmapEncoder();
                default:
                    throw new ArgumentOutOfRangeException(nameof(encoderType), encoderType, null);
            }
        }
    }
}
