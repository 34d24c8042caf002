using System;
using System.Drawing;
using System.Windows.Media.Imaging;
using NorreRo.Controls.Cropping;
using NorreRo.Controls.ImageProcessing;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.ScreenElements.ImageHandler.ViewModel
{
    /// <summary>
    /// The picture an image handler holds (an article's image): a bitmap that is read from and
    /// written to bytes, and handed out resized, at a quality and through an encoder.
    /// </summary>
    public class ImageHandlerViewModel : ViewModelProperty<BitmapSource>, IImageHandlerModel
    {
        private readonly IImageProcessorFactory _imageProcessorFactory;

        public ImageHandlerViewModel(CropOrientationType orientationType, IImageProcessorFactory imageProcessorFactory)
        {
            OrientationType = orientationType;
            _imageProcessorFactory = imageProcessorFactory ?? throw new ArgumentNullException(nameof(imageProcessorFactory));
        }

        /// <summary>The orientation a new picture is cropped to.</summary>
        public CropOrientationType OrientationType { get; }

        /// <summary>Null while there is no picture; EncoderType.None keeps the processor's own encoder.</summary>
        public Image GetProcessedImage(int width, int height, int quality, EncoderType encoderType = EncoderType.None)
        {
            if (Value == null) return null;

            var processor = _imageProcessorFactory.CreateProcessor(Value);
            if (encoderType != EncoderType.None)
            {
                processor.Encoder(encoderType);
            }
            return processor.Resize(width, height).Quality(quality).ToImage();
        }

        /// <summary>No bytes (or none at all) means no picture.</summary>
        public void SetValueFromBytes(byte[] bytes)
        {
            Value = bytes == null || bytes.Length == 0 ? null : _imageProcessorFactory.CreateProcessor(bytes).ToBitmapSource();
        }

        public byte[] GetImageBytes()
        {
            if (Value == null) return null;

            using (var stream = _imageProcessorFactory.CreateProcessor(Value).ToStream())
            {
                return stream.ToArray();
            }
        }

        public Image GetImage()
        {
            return Value == null ? null : _imageProcessorFactory.CreateProcessor(Value).ToImage();
        }
    }
}
