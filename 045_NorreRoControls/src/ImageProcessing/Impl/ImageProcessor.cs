/*
 * Wraps one WPF bitmap frame with a fluent chain of encoder, quality and resize settings, and
 * writes the result as a GDI+ Image, a file, a stream or a cloned frame. Each source is turned
 * into a BitmapFrame: paths and byte arrays become memory streams, streams are decoded, and GDI+
 * images are re-saved and then decoded. Encoder replaces the current encoder and adds the current
 * frame to it, Resize swaps the frame inside it, and Quality sets the level only on JPEG and WMP
 * encoders. Because the encoder is rebuilt after every save, the same processor can be saved
 * repeatedly with unchanged settings.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace NorreRo.Controls.ImageProcessing.Impl
{
    public class ImageProcessor : IImageProcessor
    {
        public static IImageProcessor Create(string sourceImagePath)
        {
            return new ImageProcessor(sourceImagePath, ImageEncoderFactory.Default);
        }

        public static IImageProcessor Create(byte[] sourceImageBytes)
        {
            return new ImageProcessor(sourceImageBytes, ImageEncoderFactory.Default);
        }

        public static IImageProcessor Create(Stream sourceImageStream)
        {
            return new ImageProcessor(sourceImageStream, ImageEncoderFactory.Default);
        }

        public static IImageProcessor Create(Image sourceImage)
        {
            return new ImageProcessor(sourceImage, ImageEncoderFactory.Default);
        }

        public static IImageProcessor Create(BitmapSource sourceImage)
        {
            return new ImageProcessor(sourceImage, ImageEncoderFactory.Default);
        }

        public static IImageProcessor Create(BitmapFrame sourceImageFrame)
        {
            return new ImageProcessor(sourceImageFrame, ImageEncoderFactory.Default);
        }

        private readonly IImageEncoderFactory _imageEncoderFactory;
        private BitmapEncoder _encoder;
        private EncoderType _encoderType;
        private int? _quality;
        private readonly BitmapFrame _originalBmpFrame;
        private BitmapFrame _bmpFrame;

        /// <summary>
        /// The whole file is read into memory, so the file itself is not kept open by the
        /// processor.
        /// </summary>
        public ImageProcessor(string sourceImagePath, IImageEncoderFactory imageEncoderFactory) 
            : this(new MemoryStream(File.ReadAllBytes(sourceImagePath)), imageEncoderFactory)
        {
        }

        /// <summary>
        /// The image is re-saved in its own RawFormat (PNG for in-memory bitmaps) so WPF can decode
        /// it, then defaults to a JPEG encoder.
        /// </summary>
        public ImageProcessor(Image sourceImage, IImageEncoderFactory imageEncoderFactory)
        {
            if (sourceImage == null)
            {
                throw new ArgumentNullException("sourceImage");
            }
            this._imageEncoderFactory = imageEncoderFactory ?? throw new ArgumentNullException("imageEncoderFactory");
            using (var ms = new MemoryStream())
            {
                sourceImage.Save(ms, sourceImage.RawFormat.Guid == ImageFormat.MemoryBmp.Guid ? ImageFormat.Png : sourceImage.RawFormat);
                ms.Position = 0;
                // OnLoad decodes all pixels now, so the frame stays valid after the using block
                // disposes the stream.
                _originalBmpFrame = _bmpFrame = BitmapFrame.Create(ms, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
            Encoder(EncoderType.Jpeg);
        }

        public ImageProcessor(byte[] sourceImageBytes, IImageEncoderFactory imageEncoderFactory) 
            : this(new MemoryStream(sourceImageBytes), imageEncoderFactory)
        {
        }

        /// <summary>
        /// This constructor and the BitmapFrame one leave no encoder, so Encoder must be called
        /// before Resize or any save.
        /// </summary>
        public ImageProcessor(BitmapSource sourceImage, IImageEncoderFactory imageEncoderFactory)
        {
            this._imageEncoderFactory = imageEncoderFactory ?? throw new ArgumentNullException("imageEncoderFactory");
            // A source that already is a BitmapFrame is used as is, and other sources are wrapped
            // in a new frame.
            _originalBmpFrame = _bmpFrame = sourceImage as BitmapFrame ?? BitmapFrame.Create(sourceImage);
        }

        public ImageProcessor(BitmapFrame sourceImageFrame, IImageEncoderFactory imageEncoderFactory)
        {
            this._imageEncoderFactory = imageEncoderFactory ?? throw new ArgumentNullException("imageEncoderFactory");

            this._bmpFrame = sourceImageFrame ?? throw new ArgumentNullException("sourceImageFrame");
            this._originalBmpFrame = sourceImageFrame;
        }

        /// <summary>
        /// The path and byte-array constructors also come through here. The stream is decoded by
        /// the BitmapFrame constructor, and JPEG is then set as the default encoder.
        /// </summary>
        public ImageProcessor(Stream sourceImageStream, IImageEncoderFactory imageEncoderFactory) 
            : this(BitmapFrame.Create(sourceImageStream), imageEncoderFactory)
        {
            Encoder(EncoderType.Jpeg);
        }

        /// <summary>
        /// Negative sizes count as 0, and both 0 leaves the frame unchanged. Otherwise the
        /// encoder's frame list is rebuilt so only the resized frame is encoded.
        /// </summary>
        public IImageProcessor Resize(int width, int height)
        {
            width = Math.Max(0, width);
            height = Math.Max(0, height);
            if (width == 0 && height == 0)
            {
                return this;
            }
            _bmpFrame = Resize(_bmpFrame, width, height);
            _encoder.Frames.Clear();
            _encoder.Frames.Add(_bmpFrame);
            return this;
        }

        /// <summary>
        /// The raw value is stored so SaveEncoded can reapply it. JPEG takes it clamped to 1..100,
        /// so 150 becomes 100.
        /// </summary>
        public IImageProcessor Quality(int quality)
        {
            _quality = quality;
            switch (_encoder)
            {
                case JpegBitmapEncoder jpegBitmapEncoder:
                    {
                        jpegBitmapEncoder.QualityLevel = Math.Min(Math.Max(1, quality), 100);
                        break;
                    }
                case WmpBitmapEncoder wmpBitmapEncoder:
                    {
                        // The value is clamped to 1..99 and inverted, then mapped linearly onto
                        // 1..255. A requested 99 gives 1, a requested 50 gives 50, then
                        // 49*254/98+1 = 128, and a requested 1 gives 99, then 255.
                        quality = 100 - Math.Min(Math.Max(1, quality), 99);
                        wmpBitmapEncoder.QualityLevel = (byte)((quality - 1) * 254 / 98d + 1);
                        break;
                    }
            }
            return this;
        }

        /// <summary>
        /// Clears the stored quality, so Quality has to be called after Encoder for it to apply.
        /// </summary>
        public IImageProcessor Encoder(EncoderType encoderType)
        {
            _encoder = _imageEncoderFactory.CreateEncoder(encoderType);
            _encoderType = encoderType;
            _quality = null;
            _encoder.Frames.Add(_bmpFrame);
            return this;
        }

        public Image ToImage()
        {
            // The image keeps reading from the stream, so the stream is left open.
            var stream = ToStream();
            // The stream is rewound because saving leaves its position at the end.
            stream.Position = 0;
            return Image.FromStream(stream);
        }

        public void ToFile(string path)
        {
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                SaveEncoded(stream);
            }
        }

        public MemoryStream ToStream()
        {
            var bitmapStream = new MemoryStream();
            SaveEncoded(bitmapStream);
            return bitmapStream;
        }

        private void SaveEncoded(Stream stream)
        {
            _encoder.Save(stream);
            // A WPF encoder saves only once, so a fresh one with the same settings is prepared.
            var quality = _quality;
            Encoder(_encoderType);
            if (quality.HasValue)
            {
                Quality(quality.Value);
            }
        }

        /// <summary>
        /// Both clone methods return the current, possibly resized frame rather than the encoded
        /// output, so the encoder and quality have no effect on them.
        /// </summary>
        public BitmapFrame ToBitmapFrame()
        {
            return (BitmapFrame) this._bmpFrame.Clone();
        }

        public BitmapSource ToBitmapSource()
        {
            return this._bmpFrame.Clone();
        }

        /// <summary>
        /// A zero height is derived from the width at the source's aspect ratio, so an 800x600
        /// frame with width 400 gives height 300 (and the same for a zero width). Giving both sides
        /// stretches the frame to exactly that size.
        /// </summary>
        private static BitmapFrame Resize(BitmapSource bitmapFrame, int width, int height)
        {
            double newWidth, newHeight;
            if (height == 0)
            {
                newWidth = width;
                newHeight = (width / (double)bitmapFrame.PixelWidth) * bitmapFrame.PixelHeight;
            }
            else if (width == 0)
            {
                newHeight = height;
                newWidth = (height / (double)bitmapFrame.PixelHeight) * bitmapFrame.PixelWidth;
            }
            else
            {
                newWidth = width;
                newHeight = height;
            }
            var scale = new System.Windows.Media.ScaleTransform(newWidth / bitmapFrame.PixelWidth, newHeight / bitmapFrame.PixelHeight, 0, 0);
            return BitmapFrame.Create(new TransformedBitmap(bitmapFrame, scale));
        }

        private static BitmapFrame GetFirstBitmapFrame(Stream imageStream)
        {
            var bitmapDecoder = BitmapDecoder.Create(imageStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);
            return bitmapDecoder.Frames[0];
        }
    }
}
