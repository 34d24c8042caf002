/*
 * Presents an image stream for cropping. The constructor decodes the stream into a WPF BitmapImage
 * exposed as ImageSource, takes the workspace title from the translations and records the
 * requested crop orientation. The cropping control hands its result back through SetCroppedFrame,
 * which stores the frame and then closes the workspace with true.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NorreRo.Controls.Cropping;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;


namespace NorreRo.CommonUi.ScreenElements.ImageHandler.ViewModel
{
    /// <summary>
    /// ViewModel for ImageCropping control.
    /// </summary>
    public class ImageCroppingViewModel : WorkspaceModel, IImageCroppingModel
    {
        private readonly ImageHandlerTranslations _translations;
        public CropOrientationType OrientationType { get; }
        public ImageSource ImageSource { get; }

        /// <summary>
        /// Stays null until SetCroppedFrame is called.
        /// </summary>
        public BitmapFrame CroppedFrame { get; private set; }

        /// <summary>Initializes a new instance of the <see cref="ImageCroppingViewModel"/> class.</summary>
        /// <param name="imageStream">Image context source.</param>
        /// <param name="translations">Translations singleton.</param>   
        public ImageCroppingViewModel(
            Stream imageStream,
            ImageHandlerTranslations translations,
            CropOrientationType cropOrientationType)
        {
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            Title = ChangeableString.Create(translations, t => t.CropImage);

            // BeginInit and EndInit must bracket the StreamSource assignment; with no CacheOption
            // set, decoding may read the stream later, so the caller keeps the stream open.
            var bi = new BitmapImage();
            bi.BeginInit();
            bi.StreamSource = imageStream;
            bi.EndInit();
            ImageSource = bi;

            OrientationType = cropOrientationType;
        }

        public void SetCroppedFrame(BitmapFrame croppedFrame)
        {
            // Stored before closing, so code reacting to the close can already read the frame.
            CroppedFrame = croppedFrame;
            Close(true);
        }
    }
}
