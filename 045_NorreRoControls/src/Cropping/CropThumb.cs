/*
 * Provides resize handles for a CropRectangle: eight small thumbs at its corners and edge
 * midpoints, each turning a drag into new bounds for the rectangle. A thumb drag computes a new
 * position and size from the drag change and calls the rectangle's Resize. The rectangle's
 * SizeChanged and MouseDragging events then move every thumb back to its point on the rectangle.
 * Edge thumbs keep the shape through the crop orientation, while corner thumbs pass both sides
 * through as dragged.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using NorreRo.Controls.Cropping.Impl;

namespace NorreRo.Controls.Cropping
{
    internal class CropThumb : Thumb, IDisposable
    {
        /// <summary>
        /// Listed clockwise from the top-left corner; each value fixes where UpdatePosition puts
        /// the thumb, which sides a drag changes, and the cursor.
        /// </summary>
        public enum ThumbPosition
        {
            TopLeft,
            TopMiddle,
            TopRight,
            RightMiddle,
            BottomRight,
            BottomMiddle,
            BottomLeft,
            LeftMiddle
        }

        private readonly Canvas _canvasOverlay;
        private readonly CropRectangle _cropRectangle;
        private readonly ICropOrientation _cropOrientation;
        /// <summary>
        /// Half of ThumbSize; the thumb's canvas position is its centre minus this.
        /// </summary>
        private readonly double _halfThumbSize;

        public double ThumbSize { get; }
        public ThumbPosition Position { get; }

        /// <summary>
        /// Builds a thumb and adds it to the canvas, so it is shown and hit-tested straight away.
        /// </summary>
        public static CropThumb Create(Canvas canvasOverlay, CropRectangle cropRectangle, CropOrientationType orientationType, ThumbPosition thumbPosition, double size = 10d)
        {
            var thumbnail = new CropThumb(canvasOverlay, cropRectangle, orientationType, thumbPosition, size);
            canvasOverlay.Children.Add(thumbnail);

            return thumbnail;
        }

        public static IEnumerable<CropThumb> CreateThumbs(Canvas canvasOverlay, CropRectangle cropRectangle, CropOrientationType orientationType, double size = 10d)
        {
            // An array, so all eight thumbs are created and added to the canvas when this is
            // called, not when the result is enumerated.
            return new[]
            {
                Create(canvasOverlay, cropRectangle, orientationType, ThumbPosition.TopLeft, size),
                Create(canvasOverlay, cropRectangle, orientationType, ThumbPosition.TopMiddle, size),
                Create(canvasOverlay, cropRectangle, orientationType, ThumbPosition.TopRight, size),
                Create(canvasOverlay, cropRectangle, orientationType, ThumbPosition.RightMiddle, size),
                Create(canvasOverlay, cropRectangle, orientationType, ThumbPosition.BottomRight, size),
                Create(canvasOverlay, cropRectangle, orientationType, ThumbPosition.BottomMiddle, size),
                Create(canvasOverlay, cropRectangle, orientationType, ThumbPosition.BottomLeft, size),
                Create(canvasOverlay, cropRectangle, orientationType, ThumbPosition.LeftMiddle, size)
            };
        }

        public CropThumb(Canvas canvasOverlay, CropRectangle cropRectangle, CropOrientationType orientationType, ThumbPosition position, double thumbSize)
        {
            _canvasOverlay = canvasOverlay ?? throw new ArgumentNullException(nameof(canvasOverlay));
            _cropRectangle = cropRectangle ?? throw new ArgumentNullException(nameof(cropRectangle));
            // Each thumb gets its own orientation object, made from the same type the rectangle
            // was given.
            _cropOrientation = CropOrientationFactory.Default.CreateOrientation(orientationType);
            ThumbSize = thumbSize;
            _halfThumbSize = ThumbSize / 2d;
            Position = position;

            Cursor = GetCursor(Position);

            // Thumbs follow the rectangle only through its events and hold no link to one another.
            _cropRectangle.SizeChanged += OnSizeChanged;
            _cropRectangle.MouseDragging += OnMouseDragging;
            DragDelta += OnDragDelta;
        }

        /// <summary>
        /// A null argument keeps the rectangle's current left, top, width or height.
        /// </summary>
        private void ResizeRectangle(double? left, double? top, double? width, double? height)
        {
            var point = _cropRectangle.TopLeft;
            _cropRectangle.Resize(left ?? point.X, top ?? point.Y, width ?? _cropRectangle.RectangleWidth, height ?? _cropRectangle.RectangleHeight);
        }

        private void OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            var left = Canvas.GetLeft(this);
            var top = Canvas.GetTop(this);
            var horizontalChange = e.HorizontalChange;
            var verticalChange = e.VerticalChange;

            // The thumb's canvas position plus the drag change plus half its size gives the
            // rectangle point under the thumb's centre. Example: a rectangle at x 100 has a
            // size-10 thumb at left 95, and a drag of -20 gives newLeft 95 - 20 + 5 = 80.
            var newLeft = left + horizontalChange + _halfThumbSize;
            var newTop = top + verticalChange + _halfThumbSize;

            var newWidth = 0d;
            var newHeight = 0d;

            switch (Position)
            {
                // Moving the top or left edge changes width and height by the opposite amount, so
                // the far edges stay put; in the example above, the width grows by 20 as the left
                // edge goes from 100 to 80. Resize ignores negative sizes, so a drag past the
                // opposite edge leaves the rectangle as it was.
                case ThumbPosition.TopLeft:
                    newWidth = _cropRectangle.RectangleWidth - horizontalChange;
                    newHeight = _cropRectangle.RectangleHeight - verticalChange;
                    ResizeRectangle(newLeft, newTop, newWidth, newHeight);
                    return;
                // Edge thumbs change one side and take the other from the orientation, with the
                // left edge fixed. In landscape, a height of 90 dragged up by 18 becomes 108, with
                // width 108 × 16/9 = 192; free orientation keeps the width.
                case ThumbPosition.TopMiddle:
                    newHeight = _cropRectangle.RectangleHeight - verticalChange;
                    ResizeRectangle(null, newTop, _cropOrientation.GetWidth(_cropRectangle.RectangleWidth, newHeight), newHeight);
                    return;
                // Corner thumbs pass both sides as dragged, with no orientation applied.
                case ThumbPosition.TopRight:
                    newWidth = _cropRectangle.RectangleWidth + horizontalChange;
                    newHeight = _cropRectangle.RectangleHeight - verticalChange;
                    ResizeRectangle(null, newTop, newWidth, newHeight);
                    return;
                case ThumbPosition.RightMiddle:
                    newWidth = _cropRectangle.RectangleWidth + horizontalChange;
                    ResizeRectangle(null, null, newWidth, _cropOrientation.GetHeight(newWidth, _cropRectangle.RectangleHeight));
                    return;
                case ThumbPosition.BottomRight:
                    newWidth = _cropRectangle.RectangleWidth + horizontalChange;
                    newHeight = _cropRectangle.RectangleHeight + verticalChange;
                    ResizeRectangle(null, null, newWidth, newHeight);
                    return;
                case ThumbPosition.BottomMiddle:
                    newHeight = _cropRectangle.RectangleHeight + verticalChange;
                    ResizeRectangle(null,null, _cropOrientation.GetWidth(_cropRectangle.RectangleWidth, newHeight), newHeight);
                    return;
                case ThumbPosition.BottomLeft:
                    newWidth = _cropRectangle.RectangleWidth - horizontalChange;
                    newHeight = _cropRectangle.RectangleHeight + verticalChange;
                    ResizeRectangle(newLeft, null, newWidth, newHeight);
                    return;
                case ThumbPosition.LeftMiddle:
                    newWidth = _cropRectangle.RectangleWidth - horizontalChange;
                    ResizeRectangle(newLeft, null, newWidth, _cropOrientation.GetHeight(newWidth, _cropRectangle.RectangleHeight));
                    return;
                default:
                    throw new NotSupportedException($"{Position} value of {nameof(Position)} not supported");
            }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            // Capture keeps DragDelta arriving when the pointer slips off the small thumb.
            CaptureMouse();
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            ReleaseMouseCapture();
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Hidden while the rectangle is empty, as it is before the first draw.
            Visibility = _cropRectangle.IsEmpty ? Visibility.Hidden : Visibility.Visible;
            UpdatePosition();
        }

        private void OnMouseDragging(object sender, MouseEventArgs e)
        {
            // A pure move raises no SizeChanged, so thumbs follow drags through this event.
            UpdatePosition();
        }

        protected override Visual GetVisualChild(int index) => null;

        protected override void OnRender(DrawingContext drawingContext)
        {
            // A white square with a 2-pixel black border, then a black square inset by 2 on each
            // side.
            drawingContext.DrawRectangle(Brushes.White, new Pen(Brushes.Black, 2), new Rect(new Size(ThumbSize, ThumbSize)));
            drawingContext.DrawRectangle(Brushes.Black, new Pen(Brushes.Black, 0), new Rect(2, 2, ThumbSize - 4, ThumbSize - 4));
        }

        private void UpdatePosition()
        {
            // Nothing to track while the rectangle is empty; the thumb keeps its old spot and
            // OnSizeChanged hides it.
            if (_cropRectangle.IsEmpty)
            {
                return;
            }

            var point = _cropRectangle.TopLeft;
            // Corner thumbs sit on corners and edge thumbs on edge midpoints; a 160 by 90
            // rectangle at (100,100) puts RightMiddle at (260,145).
            switch (Position)
            {
                case ThumbPosition.TopLeft:
                    SetPosition(point.X, point.Y);
                    break;
                case ThumbPosition.TopMiddle:
                    SetPosition(point.X + _cropRectangle.RectangleWidth / 2, point.Y);
                    break;
                case ThumbPosition.TopRight:
                    SetPosition(point.X + _cropRectangle.RectangleWidth, point.Y);
                    break;
                case ThumbPosition.RightMiddle:
                    SetPosition(point.X + _cropRectangle.RectangleWidth, point.Y + _cropRectangle.RectangleHeight / 2);
                    break;
                case ThumbPosition.BottomRight:
                    SetPosition(point.X + _cropRectangle.RectangleWidth, point.Y + _cropRectangle.RectangleHeight);
                    break;
                case ThumbPosition.BottomMiddle:
                    SetPosition(point.X + _cropRectangle.RectangleWidth / 2, point.Y + _cropRectangle.RectangleHeight);
                    break;
                case ThumbPosition.BottomLeft:
                    SetPosition(point.X, point.Y + _cropRectangle.RectangleHeight);
                    break;
                case ThumbPosition.LeftMiddle:
                    SetPosition(point.X, point.Y + _cropRectangle.RectangleHeight / 2);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(Position));
            }
        }

        private void SetPosition(double x, double y)
        {
            // Offsets by half the size so the thumb's centre lands on the point; OnDragDelta adds
            // this half back.
            Canvas.SetTop(this, y - (ThumbSize / 2d));
            Canvas.SetLeft(this, x - (ThumbSize / 2d));
        }

        private static Cursor GetCursor(ThumbPosition thumbPosition)
        {
            // Corners get diagonal resize cursors matching their direction, and edge midpoints get
            // vertical or horizontal ones; an unknown value gets no cursor.
            switch (thumbPosition)
            {
                case ThumbPosition.TopLeft:
                    return Cursors.SizeNWSE;
                case ThumbPosition.TopMiddle:
                    return Cursors.SizeNS;
                case ThumbPosition.TopRight:
                    return Cursors.SizeNESW;
                case ThumbPosition.RightMiddle:
                    return Cursors.SizeWE;
                case ThumbPosition.BottomRight:
                    return Cursors.SizeNWSE;
                case ThumbPosition.BottomMiddle:
                    return Cursors.SizeNS;
                case ThumbPosition.BottomLeft:
                    return Cursors.SizeNESW;
                case ThumbPosition.LeftMiddle:
                    return Cursors.SizeWE;
                default:
                    return null;
            }
        }

        public void Dispose()
        {
            _cropRectangle.SizeChanged -= OnSizeChanged;
            _cropRectangle.MouseDragging -= OnMouseDragging;
            DragDelta -= OnDragDelta;
        }
    }
}
