/*
 * Drives an overlay window for the footer: it is created on the first load from the footer's
 * actual height and its host window, takes the footer's data context, and is hidden when the
 * screen changes.
 */
using System.Windows;
using NorreRo.Core;
using NorreRo.Core.Common;

namespace NorreRo.FLV.Views
{
	/// <summary>
	/// Interaction logic for FLVFooterView.xaml
	/// </summary>
	public partial class FLVFooterView
	{
	    /// <summary>
	    /// Static, so every footer instance shares one overlay; it stays null until a footer first
	    /// loads, so earlier data context changes are not passed on.
	    /// </summary>
	    private static Overlay _overlayWindow;

	    public FLVFooterView()
		{
			this.InitializeComponent();
			this.Loaded += GenericFooterLoaded;
			this.DataContextChanged += OnDataContextChanged;
		}

	    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
	    {
	        if (_overlayWindow != null)
	        {
	            _overlayWindow.DataContext = e.NewValue;
	        }
	    }

	    private void GenericFooterLoaded(object sender, RoutedEventArgs e)
		{
            if (_overlayWindow == null)
            _overlayWindow = Overlay.GetOverlay(ActualHeight, Window.GetWindow(this));
            _overlayWindow.DataContext = DataContext;

            ScreenEventManager.ScreenLeave += ScreenLeave; //close overlay when user changes screens
        }

        private void ScreenLeave()
        {
            _overlayWindow.Hide();
        }
    }
}
