/*
 * Shows a size label for a CropRectangle: a text block on the same canvas with the rectangle's
 * rounded width and height, just above its top-left corner. The label updates when the rectangle
 * resizes or is dragged and hides while the rectangle is empty. Dispose detaches both handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NorreRo.Controls.Cropping
{
    internal class CropText : IDisposable
    {
        private readonly double _offsetTop;
        private readonly double _offsetLeft;
        private readonly TextBlock _textBlock;
        private readonly CropRectangle _cropRectangle;

        public CropText(Canvas canvasOverlay, CropRectangle cropRectangle, double offsetLeft = 5d, double offsetTop = 2d)
        {
            if (canvasOverlay == null)
            {
                throw new ArgumentNullException(nameof(canvasOverlay));
            }

            _cropRectangle = cropRectangle ?? throw new ArgumentNullException(nameof(cropRectangle));
            _offsetLeft = offsetLeft;
            _offsetTop = offsetTop;
            _textBlock = InitializeText(canvasOverlay);
            _cropRectangle.SizeChanged += OnSizeChanged;
            _cropRectangle.MouseDragging += OnMouseDragging;
        }

        private void OnMouseDragging(object sender, System.Windows.Input.MouseEventArgs e)
        {
            UpdateText();
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Visibility changes only here, on a size change, so the label stays hidden from
            // creation until the first draw.
            _textBlock.Visibility = _cropRectangle.IsEmpty ? Visibility.Hidden : Visibility.Visible;
            UpdateText();
        }

        private static TextBlock InitializeText(Canvas canvasOverlay)
        {
            if (canvasOverlay == null)
            {
                throw new ArgumentNullException(nameof(canvasOverlay));
            }

            var textBlock = new TextBlock
            {
                Text = string.Empty,
                FontSize = 14,
                Foreground = Brushes.White,
                Background = Brushes.Black,
                Visibility = Visibility.Hidden
            };

            canvasOverlay.Children.Add(textBlock);

            return textBlock;
        }

        private void UpdateText()
        {
            // F0 rounds to whole numbers; a 60 by 33.75 rectangle shows "w: 60, h: 34".
            _textBlock.Text = $"w: {_cropRectangle.RectangleWidth:F0}, h: {_cropRectangle.RectangleHeight:F0}";

            var cropRectangleTopLeft = _cropRectangle.TopLeft;

            Canvas.SetLeft(_textBlock, cropRectangleTopLeft.X + _offsetLeft);
            // Placed above the rectangle by the label's last measured height plus the top offset,
            // and clamped at zero so it stays on the canvas when the rectangle is near the top.
            Canvas.SetTop(_textBlock, Math.Max(0, cropRectangleTopLeft.Y - _textBlock.ActualHeight - _offsetTop));
        }

        public void Dispose()
        {
            _cropRectangle.SizeChanged -= OnSizeChanged;
            _cropRectangle.MouseDragging -= OnMouseDragging;
        }
    }
}
