/*
 * Draws a grab handle of five parallel diagonal strokes inside a 20-unit square at the top-right
 * corner of the adorned WPF element.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace NorreRo.Core
{
	public class GrabAdorner : Adorner
	{
		public GrabAdorner(UIElement adornedElement) : base(adornedElement)
		{}
		protected override void OnRender(DrawingContext drawingContext)
		{
			Rect adornedElementRect = new Rect(AdornedElement.RenderSize);
			// The pen is 80% opaque black and 1 unit wide, and it is created anew on every render.
			Pen renderPen = new Pen(new SolidColorBrush(Colors.Black) { Opacity = 0.8 }, 1);
			//figure out the points of the "grab handle"
			Point p1 = new Point(adornedElementRect.TopRight.X - 20, adornedElementRect.TopRight.Y);
			Point p2 = new Point(p1.X + 4, p1.Y + 4);
			// The first and longest stroke runs corner to corner inset by 4. For a 100-wide
			// element p1 is (80,0), so the stroke goes from (84,4) to (96,16).
			Point p3 = new Point(p1.X + 20 - 4, p1.Y + 20 - 4);
			//draw the handle
			drawingContext.DrawLine(renderPen, p2, p3);

			// The remaining strokes sit on both sides of the main diagonal, shrinking outward. For
			// a 100-wide element they run (90,4)-(96,10) and (95,4)-(96,5), then (84,10)-(90,16)
			// and (84,15)-(85,16).
			p2 = new Point(p1.X + 10, p1.Y + 4);
			p3 = new Point(p1.X + 20 - 4, p1.Y + 20 - 10);
			drawingContext.DrawLine(renderPen, p2, p3);

			p2 = new Point(p1.X + 15, p1.Y + 4);
			p3 = new Point(p1.X + 20 - 4, p1.Y + 20 - 15);
			drawingContext.DrawLine(renderPen, p2, p3);

			p2 = new Point(p1.X + 4, p1.Y + 10);
			p3 = new Point(p1.X + 20 - 10, p1.Y + 20 - 4);
			drawingContext.DrawLine(renderPen, p2, p3);

			p2 = new Point(p1.X + 4, p1.Y + 15);
			p3 = new Point(p1.X + 20 - 15, p1.Y + 20 - 4);
			drawingContext.DrawLine(renderPen, p2, p3);
		}
	}
}
