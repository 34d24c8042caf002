/*
 * Holds the image-handler labels as properties backed by the base class's Get and Set storage;
 * Init assigns the default English text to each of them.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.ScreenElements.ImageHandler
{
    /// <summary>XML translation of labels used in ImageHandler.</summary>
    [Translation("Common", "ImageHandler")]
    public class ImageHandlerTranslations : Translation
    {
        /// <summary>Initialization of the translations input.</summary>
        protected override void Init()
        {
            // Each default goes through its property setter, so it lands in the same storage the
            // matching getter reads.
            SelectImage = "Select image";
            CropImage = "Crop image";
            AllSupportedGraphics = "All supported graphics";
        }

        public string SelectImage
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string CropImage
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string AllSupportedGraphics
        {
            get { return Get(); }
            set { Set(value); }
        }
    }
}
