/*
 * Keeps a dashed crop rectangle on a canvas overlay: dragging from empty space draws a new one,
 * and dragging from inside moves it, with its shape held to a crop orientation. Button handlers
 * sit on both the adorner and its adorned element. A press captures the mouse on the canvas and
 * sets one of two flags that decide whether later moves draw or drag; a release clears both.
 * Position lives in the Canvas Left and Top properties and size in the shape's Width and Height,
 * and Resize clamps both to the canvas. SizeChanged and MouseDragging let the other overlay parts
 * follow the rectangle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using NorreRo.Controls.Cropping.Impl;

namespace NorreRo.Controls.Cropping
{
    internal class CropRectangle : IDisposable
    {
        private readonly Rectangle _rectangle;
        private readonly ICropOrientation _cropOrientation;
        private readonly Canvas _canvasOverlay;
        private readonly Adorner _adorner;

        /// <summary>
        /// Set by a press according to where it lands and both cleared on release; together they
        /// pick what OnMouseMove does.
        /// </summary>
        private bool _isDrawing;
        private bool _isDragging;
        /// <summary>
        /// Press point, used as the fixed opposite corner while drawing.
        /// </summary>
        private Point _mouseStartPoint;
        /// <summary>
        /// Last pointer point while dragging, so each move shifts the rectangle by the step since
        /// the previous event rather than from the press.
        /// </summary>
        private Point _mouseLastPoint;

        public event EventHandler<SizeChangedEventArgs> SizeChanged;
        public event EventHandler<MouseEventArgs> MouseDragging;
        public event EventHandler<MouseEventArgs> MouseLeftDoubleClick;

        public Point TopLeft => new Point(Canvas.GetLeft(_rectangle), Canvas.GetTop(_rectangle));
        public Point BottomRight => TopLeft + new Vector(RectangleWidth, RectangleHeight);
        public double RectangleHeight => _rectangle.Height;
        public double RectangleWidth => _rectangle.Width;

        /// <summary>
        /// True only when both sides are near zero, as at the start; a zero-width rectangle that
        /// still has height is not empty.
        /// </summary>
        public bool IsEmpty => Math.Abs(RectangleHeight) < double.Epsilon && Math.Abs(RectangleWidth) < double.Epsilon;

        public CropRectangle(Canvas canvasOverlay, Adorner adorner, CropOrientationType orientationType)
        {
            _canvasOverlay = canvasOverlay ?? throw new ArgumentNullException(nameof(canvasOverlay));
            _adorner = adorner ?? throw new ArgumentNullException(nameof(adorner));
            _cropOrientation = CropOrientationFactory.Default.CreateOrientation(orientationType);
            _rectangle = InitializeRectangle(canvasOverlay);

            // Handlers go on both the adorner and the element it adorns, so presses and releases
            // on either one reach this class.
            _adorner.AdornedElement.MouseLeftButtonDown += OnMouseLeftButtonDown;
            _adorner.MouseLeftButtonDown += OnMouseLeftButtonDown;
            _adorner.MouseMove += OnMouseMove;
            _adorner.AdornedElement.MouseLeftButtonUp += OnMouseLeftButtonUp;
            _adorner.MouseLeftButtonUp += OnMouseLeftButtonUp;

            // Forwarded through OnRectangleSizeChanged, so listeners see the shape's own
            // layout-driven size changes.
            _rectangle.SizeChanged += OnRectangleSizeChanged;
        }

        private static Rectangle InitializeRectangle(Canvas canvasOverlay)
        {
            if (canvasOverlay == null)
            {
                throw new ArgumentNullException(nameof(canvasOverlay));
            }

            var rectangle = new Rectangle
            {
                Height = 0,
                Width = 0,
                Stroke = Brushes.Black,
                StrokeThickness = 1.5,
                StrokeDashArray = new DoubleCollection { 4, 4 }
            };
            // The shape starts at zero size in the top-left corner, so IsEmpty holds until the
            // user draws.
            canvasOverlay.Children.Add(rectangle);

            Canvas.SetLeft(rectangle, 0);
            Canvas.SetTop(rectangle, 0);

            return rectangle;
        }

        private void OnRectangleSizeChanged(object sender, SizeChangedEventArgs args)
        {
            SizeChanged?.Invoke(sender, args);
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capture keeps move and release events arriving even when the pointer leaves the
            // overlay during a draw or a drag.
            _canvasOverlay.CaptureMouse();

            var mousePoint = e.GetPosition(_canvasOverlay);
            // A press inside the current rectangle moves it; a press anywhere else starts a new
            // rectangle from this point.
            var isHitTestInside = IsHitTestInside(mousePoint);
            if (isHitTestInside)
            {
                _isDragging = true;
            }
            else
            {
                _isDrawing = true;
            }
            _mouseStartPoint = mousePoint;
            _mouseLastPoint = mousePoint;

            // A double click raises MouseLeftDoubleClick only when it lands inside the rectangle.
            if (isHitTestInside && e.ClickCount == 2)
            {
                MouseLeftDoubleClick?.Invoke(this, e);
            }
        }

        public void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Moves without the left button pressed do nothing, even if a flag is still set.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            var mousePoint = e.GetPosition(_canvasOverlay);
            if (_isDrawing)
            {
                // The press point and the pointer are opposite corners, so the top-left is the
                // smaller of each coordinate and the size is the absolute difference; drawing up
                // or left works the same as drawing down or right.
                var newX = Math.Min(mousePoint.X, _mouseStartPoint.X);
                var newY = Math.Min(mousePoint.Y, _mouseStartPoint.Y);

                double newWidth = Math.Abs(mousePoint.X - _mouseStartPoint.X);
                double newHeight = Math.Abs(mousePoint.Y - _mouseStartPoint.Y);

                // Target sides for this drag: the width the orientation wants for the current
                // height, and the height it wants for the current width.
                var maximumWidth = _cropOrientation.GetWidth(newWidth, newHeight);
                var maximumHeight = _cropOrientation.GetHeight(newWidth, newHeight);

                // Compares newWidth/newHeight with the target ratio by cross-multiplying; the side
                // that is long for the ratio is kept and the other is set from it. Example,
                // landscape from (100,100) to (40,130): x 40, width 60, height 30, targets height
                // 33.75 and width 53.33; 60×33.75 = 2025 > 53.33×30 = 1600, so the height becomes
                // 33.75. With free orientation the compare is never true, and the width is set to
                // itself.
                if (newWidth * maximumHeight > maximumWidth * newHeight)
                {
                    newHeight = maximumHeight;
                }
                else
                {
                    newWidth = maximumWidth;
                }

                // Past the top or left edge, the box is pinned to that edge and takes the current
                // rectangle's height or width, with the other side recomputed by the orientation.
                if (newY < 0)
                {
                    newY = 0;
                    newHeight = _rectangle.Height;
                    newWidth = _cropOrientation.GetWidth(newWidth, newHeight);
                }
                if (newX < 0)
                {
                    newX = 0;
                    newWidth = _rectangle.Width;
                    newHeight = _cropOrientation.GetHeight(newWidth, newHeight);
                }

                const int threshold = 0;
                // Past the right or bottom edge, that side is cut to what fits and the other side
                // is recomputed from it; with a threshold of zero, any overflow counts.
                if (newX + newWidth > _canvasOverlay.ActualWidth + threshold)
                {
                    newWidth = _canvasOverlay.ActualWidth - newX;
                    newHeight = _cropOrientation.GetHeight(newWidth, newHeight);
                }
                if (newY + newHeight > _canvasOverlay.ActualHeight + threshold)
                {
                    newHeight = _canvasOverlay.ActualHeight - newY;
                    newWidth = _cropOrientation.GetWidth(newWidth, newHeight);
                }

                Resize(newX, newY, newWidth, newHeight);
            }
            else if (_isDragging)
            {
                // Step since the last move event, added to the current top-left; the size stays
                // the same while dragging.
                var mouseDifferenceX = mousePoint.X - _mouseLastPoint.X;
                var mouseDifferenceY = mousePoint.Y - _mouseLastPoint.Y;

                var currentX = TopLeft.X;
                var currentY = TopLeft.Y;
                var width = _rectangle.Width;
                var height = _rectangle.Height;

                currentX += mouseDifferenceX;
                currentY += mouseDifferenceY;

                if (currentY + mouseDifferenceY + height > _canvasOverlay.ActualHeight)
                {
                    currentY = _canvasOverlay.ActualHeight - height;
                }
                if (currentX + mouseDifferenceX + width > _canvasOverlay.ActualWidth)
                {
                    currentX = _canvasOverlay.ActualWidth - width;
                }

                // Left and top never go below zero here, and Resize clamps them again.
                Resize(Math.Max(0, currentX), Math.Max(0, currentY), width, height);

                // Saved after the move so the next event measures its step from here.
                _mouseLastPoint = mousePoint;
                // Raised because a pure move changes no size, so SizeChanged alone would not reach
                // listeners.
                MouseDragging?.Invoke(this, e);
            }
        }

        public void OnMouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            // Ends both drawing and dragging, and releases the capture taken on press.
            _isDrawing = false;
            _isDragging = false;
            _canvasOverlay.ReleaseMouseCapture();
        }

        public void Resize(double newX, double newY, double newWidth, double newHeight)
        {
            // Negative sizes leave the rectangle unchanged, and so does NaN, because it fails both
            // comparisons.
            if (!(newHeight >= 0) || !(newWidth >= 0))
            {
                return;
            }

            newX = Math.Max(0, newX);
            newY = Math.Max(0, newY);

            // Cuts the size so the right and bottom edges stay on the canvas; for example, canvas
            // width 400, x 350 and width 100 give width 50.
            newWidth = Math.Min(newWidth, _canvasOverlay.ActualWidth - newX);
            newHeight = Math.Min(newHeight, _canvasOverlay.ActualHeight - newY);

            Canvas.SetLeft(_rectangle, newX);
            Canvas.SetTop(_rectangle, newY);
            _rectangle.Width = newWidth;
            _rectangle.Height = newHeight;
        }

        private bool IsHitTestInside(Point mousePoint)
        {
            var topLeft = TopLeft;
            var bottomRight = BottomRight;

            // Edges count as inside, so a press on the border drags rather than draws.
            return mousePoint.X >= topLeft.X
                   && mousePoint.X <= bottomRight.X
                   && mousePoint.Y >= topLeft.Y
                   && mousePoint.Y <= bottomRight.Y;
        }

        public void Dispose()
        {
            // Detaches every handler the constructor attached.
            _rectangle.SizeChanged -= OnRectangleSizeChanged;
            _adorner.AdornedElement.MouseLeftButtonDown -= OnMouseLeftButtonDown;
            _adorner.MouseLeftButtonDown -= OnMouseLeftButtonDown;
            _adorner.MouseMove -= OnMouseMove;
            _adorner.AdornedElement.MouseLeftButtonUp -= OnMouseLeftButtonUp;
            _adorner.MouseLeftButtonUp -= OnMouseLeftButtonUp;
        }
    }
}
