/*
 * Places a crop editor over a canvas through the WPF adorner layer and renders the canvas to
 * extract the cropped region. The constructor creates a private overlay canvas and builds the crop
 * rectangle, dimming overlay, thumbs and text on it. That canvas is the adorner's only visual
 * child and is arranged to the adorned element's render size. Double-clicks on the crop rectangle
 * are raised again as the adorner's own event. GetCroppedBitmapFrame renders the adorned canvas at
 * screen DPI and cuts out the crop rectangle, and GetCroppedImage passes that frame through the
 * image processor to encode and resize it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace NorreRo.Controls.Cropping
{
    public sealed class CroppingAdorner : Adorner, IDisposable
    {
        private readonly CropRectangle _cropRectangle;
        private readonly CropOverlay _cropOverlay;
        private readonly IEnumerable<CropThumb> _cropThumbs;
        private readonly CropText _cropText;

        private readonly VisualCollection _visualCollection;
        private readonly Canvas _canvasOverlay;

        public event EventHandler<MouseEventArgs> MouseLeftDoubleClick;

        public Canvas AdornedCanvas => (Canvas)AdornedElement;

        public static CroppingAdorner Register(Canvas adornedElement, CropOrientationType orientationType)
        {
            if (adornedElement == null)
            {
                throw new ArgumentNullException("adornedElement");
            }

            // The canvas must already sit under an adorner layer: GetAdornerLayer returns null
            // otherwise, and the Add call then fails.
            var adornerLayer = AdornerLayer.GetAdornerLayer(adornedElement);
            var croppingAdorner = new CroppingAdorner(adornedElement, orientationType);
            adornerLayer.Add(croppingAdorner);

            return croppingAdorner;
        }

        private CroppingAdorner(UIElement adornedElement, CropOrientationType orientationType)
            : base(adornedElement)
        {
            _visualCollection = new VisualCollection(this);

            _canvasOverlay = new Canvas();

            _cropRectangle = new CropRectangle(_canvasOverlay, this, orientationType);
            _cropOverlay = new CropOverlay(_canvasOverlay, _cropRectangle);

            _cropThumbs = CropThumb.CreateThumbs(_canvasOverlay, _cropRectangle, orientationType, 10);

            _cropText = new CropText(_canvasOverlay, _cropRectangle, 5, 2);

            _cropRectangle.MouseLeftDoubleClick += OnCropLeftDoubleClick;

            _visualCollection.Add(_canvasOverlay);
        }

        private void OnCropLeftDoubleClick(object sender, MouseEventArgs e)
        {
            MouseLeftDoubleClick?.Invoke(this, e);
        }

        /// <summary>
        /// Walks up the visual tree until an element has a presentation source, then turns its
        /// device transform into DPI, so a scale of 1.25 gives 120. Returns null when no element up
        /// to the root is connected.
        /// </summary>
        private static Tuple<double, double> GetDpi(Visual element)
        {
            if (element == null)
            {
                return null;
            }
            var compositionTarget = PresentationSource.FromVisual(element)?.CompositionTarget;
            if (compositionTarget == null)
            {
                return GetDpi(VisualTreeHelper.GetParent(element) as Visual);
            }
            return new Tuple<double, double>(compositionTarget.TransformToDevice.M11 * 96,
                compositionTarget.TransformToDevice.M22 * 96);
        }

        public BitmapFrame GetCroppedBitmapFrame()
        {
            var dpiTuple = GetDpi(AdornedCanvas);

            // Measure and Arrange are forced so ActualWidth, ActualHeight and layout are current
            // before rendering.
            AdornedCanvas.Measure(AdornedCanvas.RenderSize);
            AdornedCanvas.Arrange(new Rect(AdornedCanvas.RenderSize));

            // Size is scaled from DIPs to device pixels, so pixel sizes match the screen rendering
            // at that scale.
            var scaleX = dpiTuple.Item1 / 96;
            var scaleY = dpiTuple.Item2 / 96;
            var renderBitmap = new RenderTargetBitmap((int)(AdornedCanvas.ActualWidth * scaleX), (int)(AdornedCanvas.ActualHeight * scaleY), dpiTuple.Item1, dpiTuple.Item2, PixelFormats.Default);

            renderBitmap.Render(AdornedCanvas);

            // Crop coordinates are in DIPs and are scaled by the same factors as the bitmap. At
            // 144 DPI (scale 1.5), a crop at (20,10) sized 100x50 becomes the pixel rect
            // (30,15,150,75), and the int casts drop fractions.
            var croppedBitmap = new CroppedBitmap(renderBitmap, new Int32Rect((int)(_cropRectangle.TopLeft.X * scaleX),
                (int)(_cropRectangle.TopLeft.Y * scaleY), (int)(_cropRectangle.RectangleWidth * scaleX), (int)(_cropRectangle.RectangleHeight * scaleY)));

            return BitmapFrame.Create(croppedBitmap);
        }

        /// <summary>
        /// A width or height of 0 derives that side from the other and keeps the aspect ratio, and
        /// both 0 keeps the cropped size. The quality only affects JPEG and WMP encoders.
        /// </summary>
        public System.Drawing.Image GetCroppedImage(int width, int height, int quality, ImageProcessing.EncoderType encoderType)
        {
            return ImageProcessing.Impl.ImageProcessor.Create(GetCroppedBitmapFrame())
                .Encoder(encoderType)
                .Quality(quality)
                .Resize(width, height)
                .ToImage();
        }

        protected override int VisualChildrenCount => _visualCollection.Count;

        protected override Visual GetVisualChild(int index)
        {
            return _visualCollection[index];
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var size = base.ArrangeOverride(finalSize);

            // The overlay canvas is sized to the adorned element, so crop coordinates share the
            // coordinate space used when rendering the adorned canvas.
            _canvasOverlay.Arrange(new Rect(0, 0, AdornedElement.RenderSize.Width, AdornedElement.RenderSize.Height));

            return size;
        }

        /// <summary>
        /// Parts built on the crop rectangle are disposed before the rectangle itself.
        /// </summary>
        public void Dispose()
        {
            _cropText?.Dispose();
            foreach (var thumb in _cropThumbs ?? Enumerable.Empty<CropThumb>())
            {
                thumb.Dispose();
            }
            _cropOverlay?.Dispose();
            _cropRectangle?.Dispose();
        }
    }
}
