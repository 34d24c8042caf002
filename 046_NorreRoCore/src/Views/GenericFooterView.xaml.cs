/*
 * Keeps an overlay window in step with a footer control. The first load creates the overlay from
 * the footer's height and window, then stores it in a static field. Each load or data-context
 * change copies the footer's DataContext onto it, and leaving a screen hides it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Common;

namespace NorreRo.Core.Views
{
    /// <summary>
    /// Interaction logic for GenericFooterView.xaml
    /// </summary>
    public partial class GenericFooterView : UserControl
    {
        /// <summary>
        /// Static, so every footer instance shares one overlay.
        /// </summary>
        private static Overlay _overlayWindow; 

        public GenericFooterView()
        {
            InitializeComponent();
            this.Loaded += GenericFooterLoaded;
            this.DataContextChanged += OnDataContextChanged; 
        }

        private void OnDataContextChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            // Before the first load there is no overlay yet, so the change is not passed on.
            if(_overlayWindow != null)
                _overlayWindow.DataContext = e.NewValue;
        }

        private void GenericFooterLoaded(Object sender, RoutedEventArgs e)
        {
            if(_overlayWindow == null)
                _overlayWindow = Overlay.GetOverlay(this.ActualHeight, Window.GetWindow(this));

            _overlayWindow.DataContext = this.DataContext; 

            ScreenEventManager.ScreenLeave += ScreenLeave; 
        }

        private void ScreenLeave()
        {
           _overlayWindow.Hide(); 
        }
    }
}
