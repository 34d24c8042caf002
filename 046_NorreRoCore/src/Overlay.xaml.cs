using System;
using System.Windows;
using System.Windows.Input;
using NorreRo.Core.Common;

namespace NorreRo.Core
{
    public partial class Overlay
    {

        #region Variables
        readonly double _footerHeight;
        private bool _canMove;              // True if moving is allowed
        private bool _canGrow;              // True if growing is allowed
        private double _clickX;             // Stores the x coodinates from where a mouse click was started
        private double _clickY;             // Stores the y coordinates from where a mouse click was started
        private bool _isDocked;             // Indicates if window is in docked state
        private double _dockX;              // Stores the x coordinate where window can get docked
        private double _dockY;              // Stores the y coordinates where window can get docked

        public const double DockableArea = 20;   // Defines the area around the docking parameters which allows it to get docked
        private double _windowWidth;        // Stores the width of the actual primary screen

        private double _originalWidth;       // Saves the original with of the window for resizing
        private double _originalHeight;     // Saves the original height of the window for resizing
        private double _originalTop;        // Saves the original top coordinates of the window for resizing
        public const double BottomMargin = 80;
        #endregion
        /// <summary>
        /// Private so that GetOverlay is the only way to create the console, keeping a single
        /// instance.
        /// </summary>
        private Overlay(double footerHeight)
        {
            _footerHeight = footerHeight;
            InitializeComponent();
            Loaded += OnLoaded;
            // Subscribed only here, and this runs once because only one instance is ever
            // constructed.
            ScreenEventManager.OverlayVisibility += CurrentOnOverlayVisibility;
        }
        private static Overlay _overlayWindow;
        /// <summary>
        /// Only the first call uses footerHeight and owner; later calls return the existing window
        /// and ignore both arguments.
        /// </summary>
        public static Overlay GetOverlay(double footerHeight, Window owner)
        {
            if (_overlayWindow == null)
            {

                _overlayWindow = new Overlay(footerHeight)
                {
                    Owner = owner
                };
            }
            return _overlayWindow;
        }
        /// <summary>
        /// For a window without a footer (the magnifier's): its bottom edge stands on the bottom of
        /// the work area.
        /// </summary>
        public static Overlay GetOverlay(Window parentWindow)
        {
            return GetOverlay(BottomMargin, parentWindow);
        }
        bool _visible;
        /// <summary>
        /// visible is the requested state; _visible records the last state applied.
        /// </summary>
        private void CurrentOnOverlayVisibility(bool visible)
        {
            // Shows the window whenever it is asked to be visible but is not on screen, even if
            // _visible already says true. Without this, a window hidden by other means would stay
            // hidden.
            if (visible && Visibility != Visibility.Visible)
            {
                Show();
            }
            if (_visible != visible)
            {
                _visible = visible;
                if (visible)
                {
                    Show();
                }
                else
                {
                    Hide();
                }
            }
        }

        void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Places the bottom edge BottomMargin below the top of the footer. For example, work
            // area height 1040, ActualHeight 200 and footer 60 give Top = 1040 - 180 = 860.
            Top = SystemParameters.WorkArea.Height - (ActualHeight + _footerHeight - BottomMargin);
            Left = 0;
            Width = SystemParameters.WorkArea.Width / 3;
            _isDocked = true; // Default: console is in docked state
            // Subscribed after _isDocked is set, so the first position report moves the console.
            ScreenEventManager.ScreenMoved += OnScreenMoved;
            // Asks for the screen position now, so the dock point gets set; until then _dockX and
            // _dockY are 0.
            ScreenEventManager.RaiseRequestScreenDimensions();

            // Done in Loaded, since the adorner layer is found only once bdOverlay is in the
            // visual tree.
            System.Windows.Documents.AdornerLayer.GetAdornerLayer(bdOverlay).Add(new GrabAdorner(bdOverlay));
        }

        /// <summary>
        /// The dock point always follows the screen's bottom left corner, but the window itself
        /// moves only while docked.
        /// </summary>
        private void OnScreenMoved(double x, double y, double h, double w)
        {
            _dockX = x;
            _dockY = y + h;
            if (_isDocked)
            {
                // The bottom edge hangs BottomMargin below the dock line. For example, y 0, h 1000
                // and ActualHeight 250 give Top 830 and the bottom at 1080.
                Top = y + (h - (ActualHeight - BottomMargin));
                Left = x;
                _windowWidth = w;
                Width = _windowWidth / 3;
            }
        }

        /// <summary>
        /// IsInSizeRange checks if mouse position is inside the dockable area at the top right of the windows
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool IsInSizeRange(double x, double y)
        {
            // Both tests allow 20 px either side of the right edge, and anything above y 20
            // counts, including negative values.
            bool widthOK = Math.Abs(x - ActualWidth) < DockableArea;
            bool heightOK = y < DockableArea;
            return widthOK && heightOK;
        }

        /// <summary>
        /// TextBox_MouseLeftButtonDown is called when the left mouse button is pressed down on the 
        /// border of the window.
        /// </summary>
        private void TextBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Collect mouse position and window position informatioon
            if (sender is IInputElement)
            {
                // Capture keeps move events coming when the pointer gets ahead of the window.
                CaptureMouse();
                Point mousePosition = e.GetPosition(sender as IInputElement);
                _clickX = mousePosition.X;
                _clickY = mousePosition.Y;

                // check if user wants to size the window
                if (IsInSizeRange(_clickX, _clickY))
                {
                    _canGrow = true;
                    _originalWidth = ActualWidth;
                    _originalHeight = ActualHeight;
                    _originalTop = Top;
                }
                else
                {
                    _canMove = true;
                }
            }
        }

        /// <summary>
        /// Window_MouseMove is called when the mouse pointer is moved while the pointer is over
        /// the window.
        /// 
        /// It is used to move or resize the window.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            if (_canMove || _canGrow)
            {
                if (sender is IInputElement)
                {
                    Point mousePosition = e.GetPosition(sender as IInputElement);

                    // move window and set undocked state
                    if (_canMove)
                    {
                        // A press without any motion leaves the docked state unchanged.
                        if (mousePosition.X - _clickX != 0 || mousePosition.Y - _clickY != 0)
                        {
                            _isDocked = false;
                        }
                        // The window follows the pointer, so the pointer returns near the click
                        // point. Each event therefore adds only the new offset.
                        Left += (mousePosition.X - _clickX);
                        Top += (mousePosition.Y - _clickY);
                    }

                    // or resize it
                    else if (_canGrow)
                    {

                        // Width is measured from the size at the press and is never set to 200 or
                        // less.
                        if ((_originalWidth + (mousePosition.X - _clickX)) > 200)
                        {

                          Width = _originalWidth + (mousePosition.X - _clickX);
                        }
                        // Dragging upward (smaller Y) grows the height. The height must stay above
                        // BottomMargin.
                        if ((Height + _clickY - mousePosition.Y > BottomMargin))
                        {
                            Height += _clickY - mousePosition.Y;
                            // Keeps the bottom edge fixed. For example, originalTop 830,
                            // originalHeight 250 and Height 300 give Top 780.
                            Top = _originalTop - (Height - _originalHeight);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Is called when the left mouse button is released
        /// </summary>
        private void Complete()
        {
            if (_canMove) // Check if window has been moved
            {
                // Check if windows moving operation shoud be completed
                // by checking the boundaries wher the Console windows snaps in
                double distanceX = Math.Abs(_dockX - Left);
                // Compares the dock line with the point BottomMargin above the bottom edge,
                // matching the docked placement.
                double distanceY = Math.Abs(_dockY - (Top + ActualHeight - BottomMargin));
                if (distanceX < DockableArea && distanceY < DockableArea)
                {
                    _isDocked = true;
                    Top = _dockY - (ActualHeight - BottomMargin);
                    Left = _dockX;
                }
            }
            // Cleared on every release or leave, so the next move event does nothing until a new
            // press.
            _canMove = false;
            _canGrow = false;
            if (Owner != null)
            {
                Owner.Focus();// so mouse doesn't deactivate Dcsr
            }
        }

        private void TextBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ReleaseMouseCapture();
            Complete();
        }

        /// <summary>
        /// Leaving the window ends a move or resize just as releasing the button does.
        /// </summary>
        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            Complete();
        }


    }
}
