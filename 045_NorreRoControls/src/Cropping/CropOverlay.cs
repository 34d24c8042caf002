/*
 * Dims everything on the canvas except the crop area by drawing a half-transparent black path
 * shaped as the canvas rectangle minus the crop rectangle. The constructor adds that path to the
 * canvas. It also subscribes to size changes of both the canvas and the crop rectangle, and to the
 * rectangle's dragging event, and each of these rebuilds the path geometry. Dispose removes those
 * subscriptions but leaves the path in the canvas.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NorreRo.Controls.Cropping
{
    internal class CropOverlay : IDisposable
    {
        private readonly Canvas _canvasOverlay;
        private readonly CropRectangle _cropRectangle;

        private readonly Path _pathOverlay;

        public CropOverlay(Canvas canvasOverlay, CropRectangle cropRectangle)
        {
            _canvasOverlay = canvasOverlay ?? throw new ArgumentNullException("canvasOverlay");
            _cropRectangle = cropRectangle ?? throw new ArgumentNullException("cropRectangle");

            _canvasOverlay.SizeChanged += OnSizeChanged;
            _cropRectangle.SizeChanged += OnSizeChanged;

            _cropRectangle.MouseDragging += OnMouseDragging;

            _pathOverlay = new Path
            {
                Fill = Brushes.Black,
                Opacity = 0.5
            };

            _canvasOverlay.Children.Add(_pathOverlay);
        }

        private void OnMouseDragging(object sender, MouseEventArgs e)
        {
            UpdateOverlay();
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateOverlay();
        }

        /// <summary>
        /// Exclude mode subtracts the crop rectangle from the full-canvas rectangle, leaving a
        /// frame-shaped region: a 400x300 canvas with a crop at (50,40) sized 100x80 is dimmed
        /// everywhere except that 100x80 hole. The geometry is rebuilt from current values on each
        /// call.
        /// </summary>
        private void UpdateOverlay()
        {
            _pathOverlay.Data = Geometry.Combine(
                new RectangleGeometry(new Rect(new Size(_canvasOverlay.ActualWidth, _canvasOverlay.ActualHeight))),
                new RectangleGeometry(new Rect(
                    _cropRectangle.TopLeft.X,
                    _cropRectangle.TopLeft.Y,
                    _cropRectangle.RectangleWidth,
                    _cropRectangle.RectangleHeight)),
                GeometryCombineMode.Exclude, Transform.Identity);
        }

        public void Dispose()
        {
            _canvasOverlay.SizeChanged -= OnSizeChanged;
            _cropRectangle.SizeChanged -= OnSizeChanged;

            _cropRectangle.MouseDragging -= OnMouseDragging;
        }
    }
}
