/*
 * Shows a floating overlay that repeats the text of whichever field inside MagnifiableContent has
 * keyboard focus. Setting MagnifiableContent queues InitializeMagnifier, which gets the overlay
 * once, binds it to OverlayModel and hooks PreviewGotKeyboardFocus on the content. On each focus
 * change the watched TextBox is released. If the new focus is enabled through ControlOverlay and
 * resolves to a TextBox, its text goes into OverlayModel and is kept current through TextChanged.
 * The overlay is placed once, on its first Loaded, beside PlacementTarget according to Dock and
 * HorizontalContentAlignment.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using Application = System.Windows.Application;
using Control = System.Windows.Controls.Control;
using UserControl = System.Windows.Controls.UserControl;

namespace NorreRo.CommonUi.ScreenElements.Magnifier.Magnifiers
{
	public class FocusMagnifier : UserControl
	{
		/// <summary>
		/// Static, so overlay creation is serialized across every instance, while each instance
		/// keeps its own _overlay.
		/// </summary>
		private static readonly object _lockObj = new object();

		public static readonly DependencyProperty MagnifiableContentProperty =
			DependencyProperty.Register(
				nameof(MagnifiableContent),
				typeof(UIElement),
				typeof(FocusMagnifier),
				new PropertyMetadata(null, MagnifiableContentChanged));

		public static readonly DependencyProperty PlacementTargetProperty =
			DependencyProperty.Register(
				nameof(PlacementTarget),
				typeof(FrameworkElement),
				typeof(FocusMagnifier),
				new PropertyMetadata(null));

		private Overlay _overlay;

		internal OverlayViewModelWrapper OverlayModel { get; }

		public UIElement MagnifiableContent
		{
			get { return (UIElement)GetValue(MagnifiableContentProperty); }
			set { SetValue(MagnifiableContentProperty, value); }
		}

		private static void MagnifiableContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is FocusMagnifier magnifier)) return;

			// Runs later at Loaded priority instead of inline, and passes the old content along so
			// its handler can be removed. Without a current Application nothing is queued.
			Application.Current?.Dispatcher.BeginInvoke(
				DispatcherPriority.Loaded,
				new System.Action(() => magnifier.InitializeMagnifier(e.OldValue as UIElement)));
		}

		public FrameworkElement PlacementTarget
		{
			get { return (FrameworkElement)GetValue(PlacementTargetProperty); }
			set { SetValue(PlacementTargetProperty, value); }
		}

		public FocusMagnifier()
		{
			OverlayModel = new OverlayViewModelWrapper(new OverlayViewModel()
			{
				Visibility = Visibility.Collapsed
			});

			// Defaults read by CalculatePosition: above the target, aligned to its left edge.
			SetValue(DockPanel.DockProperty, Dock.Top);
			SetValue(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Left);
		}

		internal void InitializeMagnifier(UIElement el)
		{
			if (el != null)
			{
				el.PreviewGotKeyboardFocus -= HandleFocusChange;
			}

			if (MagnifiableContent == null) return;

			InitializeOverlay();

			// Removing before adding leaves a single subscription even if the same content is
			// initialized twice.
			MagnifiableContent.PreviewGotKeyboardFocus -= HandleFocusChange;
			MagnifiableContent.PreviewGotKeyboardFocus += HandleFocusChange;
		}

		private void InitializeOverlay()
		{
			lock (_lockObj)
			{
				// Only the first initialization creates and places the overlay; later content
				// changes reuse it.
				if (_overlay != null) return;

				_overlay = Overlay.GetOverlay(parentWindow: Window.GetWindow(MagnifiableContent));

				// Clearing first makes the next assignment a real change, so bindings refresh even
				// if the overlay already held this model.
				_overlay.DataContext = null;
				_overlay.DataContext = OverlayModel;
				AttachOverlay();
			}
		}

		private void AttachOverlay()
		{
			void LoadedPlacement(object sender, RoutedEventArgs e)
			{
				if (!(sender is Overlay overlay)) return;

				// Detaching itself limits positioning to the first Loaded.
				overlay.Loaded -= LoadedPlacement;
				var (top, left) = this.CalculatePosition();
				overlay.Top = top;
				overlay.Left = left;
			}

			if (_overlay == null || PlacementTarget == null) return;


			_overlay.Loaded += LoadedPlacement;
		}

		private (double top, double left) CalculatePosition()
		{
			// Converts the target's top-left from device pixels to WPF units; at 150% scaling,
			// screen (300, 150) becomes (200, 100).
			var screenCoordinates = PlacementTarget.PointToScreen(new Point(0, 0));
			var transformScreenToDevice = PresentationSource.FromVisual(PlacementTarget).CompositionTarget.TransformFromDevice;
			var wpfScreenCoordinates = transformScreenToDevice.Transform(screenCoordinates);

			var dock = (Dock)this.GetValue(DockPanel.DockProperty);

			double top = wpfScreenCoordinates.Y;
			switch (dock)
			{
				case Dock.Top:
					// Subtracting the overlay height puts its bottom edge on the target's top
					// edge.
					top -= _overlay.Height;
					break;
				case Dock.Bottom:
					top += PlacementTarget.ActualHeight;
					break;
			}

			double left = wpfScreenCoordinates.X;
			switch (dock)
			{
				case Dock.Left:
					left -= _overlay.Width;
					break;
				case Dock.Right:
					left += PlacementTarget.ActualWidth;
					break;
				case Dock.Top:
				case Dock.Bottom:
					// Right alignment lines up the right edges: with a 200-wide target and an
					// 80-wide overlay, the overlay moves 120 to the right.
					left += this.HorizontalContentAlignment == HorizontalAlignment.Right ? PlacementTarget.ActualWidth - _overlay.Width : 0;
					break;
			}

			return (top, left);
		}

		private void HandleFocusChange(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (e == null) return;

			var obj = e.NewFocus as DependencyObject;
			// The previous TextBox is released even when the new focus turns out not to qualify.
			ClearLastFocus();

			if (!ControlOverlay.GetEnable(obj))
			{
				OverlayModel.Visibility = Visibility.Collapsed;
				return;
			}

			var textBox = GetControlInputField(obj);
			if (textBox == null) return;

			textBox.TextChanged -= TextBoxTextChanged;
			textBox.TextChanged += TextBoxTextChanged;

			_lastFocus = textBox;

			OverlayModel.FocusText = textBox.Text;
			OverlayModel.Visibility = Visibility.Visible;
		}

		private void ClearLastFocus()
		{
			if (_lastFocus == null) return;

			_lastFocus.TextChanged -= TextBoxTextChanged;
			_lastFocus = null;
		}

		private static TextBox GetControlInputField(DependencyObject obj)
		{
			switch (obj)
			{
				case TextBox textBox:
					return textBox;
			}

			// When the focus is not a TextBox, this looks for a parent of one of the up-down types
			// and takes a TextBox from it. It returns null if there is none.
			var parent = obj.GetParentOfAnyOfTypes(MagnifiableControlTypes.Types);
			if (parent == null) return null;

			return parent.GetChild<TextBox>();
		}

		private TextBox _lastFocus = null;
		private void TextBoxTextChanged(object sender, TextChangedEventArgs args)
		{
			if (!(sender is TextBox textBox)) return;
			OverlayModel.FocusText = textBox.Text;
		}
	}
}
