/*
 * Turns the application-wide ScreenEventManager events into WPF message boxes, modal popups and
 * focus moves, and reports the main content area's screen position and size back through that
 * manager. The constructor wires the static subscriptions and window events, and the Loaded
 * handler adds the screen-dimension request handler once the window is shown. Yes/no and OK/cancel
 * prompts share one helper that runs the caller's callbacks inline or queued on the dispatcher.
 * Closing the window shuts the application down, and some configurations start a fading
 * falling-image overlay.
 */
using Ak.Wpf.SnowFlakes;
using ISFS.WPF.Core.Common;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace NorreRo.Core
{
    /// <summary>
    /// Interaction logic for CertificateWindow.xaml
    /// </summary>
    public partial class CertificateWindow: ISFSWPFWindowBase
    {
        /// <summary>
        /// Holds the running Snowfall; set only when LetItSnow runs.
        /// </summary>
        Snowfall snow;
        Random rand;

        /// <summary>
        /// Static event subscriptions are made here rather than on Loaded, so events raised before
        /// the window is loaded are already handled.
        /// </summary>
        public CertificateWindow()
        {
            this.InitializeComponent();

            this.Loaded += new RoutedEventHandler(this.OnLoaded);
            this.LocationChanged += OnLocationChanged;
            // SizeChanged shares the location handler, so a resize also reports the new height and
            // width.
            this.SizeChanged += OnLocationChanged;

            ScreenEventManager.VerifyChange += CurrentOnVerifyChange;
            ScreenEventManager.ConfirmChange += CurrentOnConfirmChange;
            ScreenEventManager.Message += CurrentOnMessage;
            ScreenEventManager.Warning += CurrentOnWarning;
            ScreenEventManager.ShowPopup += OnShowPopup;
            ScreenEventManager.ScreenEnter += OnScreenEnter;

            UpdateThemProperties();
        }

        /// <summary>
        /// Gives ccMain focus when a screen is entered and no element holds keyboard focus.
        /// </summary>
        private void OnScreenEnter()
        {
            if (Keyboard.FocusedElement == null)
            {
                this.ccMain.Focus();
            }
        }

        private void OnShowPopup(PopupBaseViewModel popupViewModel)
        {
            // ShowDialog blocks until the popup closes; owning it keeps the popup above this
            // window.
            var popup = new PopupWindow { DataContext = popupViewModel, Owner = this };
            popup.Loaded += popupViewModel.PopupLoaded;
            popup.ShowDialog();
            // Copies the model's translations into the static property the view models share;
            // skipped when DataContext is not a MainContext or has no model.
            if (ViewModelContext != null && ViewModelContext.Model != null)
            {
                MiraCalBaseViewModel.StaticTranslations = ViewModelContext.Model.Translations;
            }
        }

        private void CurrentOnWarning(string message)
        {
            MessageBox.Show(message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        private void CurrentOnMessage(string message)
        {
            MessageBox.Show(message, string.Empty, MessageBoxButton.OK);
        }

        private void CurrentOnVerifyChange(string message, Action onSuccess, Action onNo, bool executeOnDispatcher)
        {
            InvokeResultAction(MessageBox.Show(message, string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Question), onSuccess, MessageBoxResult.Yes, onNo, MessageBoxResult.No, executeOnDispatcher);
        }

        private void CurrentOnConfirmChange(string message, Action onSuccess, Action onNo, bool executeOnDispatcher)
        {
            InvokeResultAction(MessageBox.Show(message, string.Empty, MessageBoxButton.OKCancel, MessageBoxImage.Question), onSuccess, MessageBoxResult.OK, onNo, MessageBoxResult.Cancel, executeOnDispatcher);
        }

        /// <summary>
        /// Runs onSuccess when the result equals successResult and onNo when it equals noResult;
        /// any other result runs nothing. onNo is optional and skipped when null.
        /// </summary>
        private static void InvokeResultAction(MessageBoxResult result, Action onSuccess, MessageBoxResult successResult, Action onNo, MessageBoxResult noResult, bool executeOnDispatcher)
        {
            if (result == successResult)
            {
                if (executeOnDispatcher)
                {
                    // BeginInvoke returns at once and queues the action at ContextIdle priority,
                    // so it runs after pending higher-priority dispatcher work rather than inside
                    // this call.
                    Application.Current.Dispatcher.BeginInvoke(onSuccess, DispatcherPriority.ContextIdle);
                }
                else
                {
                    onSuccess();
                }
            }
            else if (result == noResult)
            {
                if (onNo != null)
                {
                    if (executeOnDispatcher)
                    {
                        Application.Current.Dispatcher.BeginInvoke(onNo, DispatcherPriority.ContextIdle);
                    }
                    else
                    {
                        onNo();
                    }
                }
            }
        }

        /// <summary>
        /// Takes ccMain's top-left corner in screen coordinates and passes it with height before
        /// width.
        /// </summary>
        private void OnLocationChanged(object sender, EventArgs eventArgs)
        {
            var point = ccMain.PointToScreen(new Point(0, 0));
            ScreenEventManager.RaiseScreenMoved(point.X, point.Y, ccMain.ActualHeight, ccMain.ActualWidth);
        }

        protected void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Added only after loading, because PointToScreen throws while the window has no
            // presentation source.
            ScreenEventManager.RequestScreenDimensions += this.RequestScreenDimensions;
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        private void RequestScreenDimensions()
        {
            var point = ccMain.PointToScreen(new Point(0, 0));
            ScreenEventManager.RaiseScreenMoved(point.X, point.Y, ccMain.ActualHeight, ccMain.ActualWidth);
        }

        /// <summary>
        /// Forwards each keyboard focus change inside the window to the model before focus moves,
        /// when a MainContext is present.
        /// </summary>
        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnPreviewGotKeyboardFocus(e);
            if (ViewModelContext != null && ViewModelContext.Model != null)
            {
                ViewModelContext.Model.KeyboardFocusChanged(this, e);
            }
        }

        /// <summary>
        /// Null when DataContext is unset or not a MainContext.
        /// </summary>
        public MainContext ViewModelContext => DataContext as MainContext;

        protected override void OnClosed(EventArgs e)
        {
            // Shutdown runs before base.OnClosed, so closing this window ends the application even
            // if other windows are open.
            System.Windows.Application.Current.Shutdown();
            base.OnClosed(e);
        }

        /// <summary>
        /// The effect starts only if the ArmServiceUri setting lacks "prod", contains "devproj", a
        /// random draw hits and the current time is past a fixed cutoff. Any exception, such as
        /// Contains on a missing setting, is swallowed and the window opens without the effect.
        /// </summary>
        private void UpdateThemProperties()
        {
            try
            {
                if (ConfigurationManager.AppSettings["ArmServiceUri"].Contains("prod"))
                    return;


                if (!ConfigurationManager.AppSettings["ArmServiceUri"].Contains("devproj"))
                    return;

                rand = new Random();

                // Next(0, 100) yields 0 to 99 and only 0 through 5 continue: six values in a
                // hundred, about a 6% chance.
                if (rand.Next(0, 100) > 5)
                    return; //do this for only a few users

                if (DateTime.Now < new DateTime(2022, 12, 1))
                    return;

                LetItSnow();
            }
            catch (Exception)
            {

            }
        }

        

        /// <summary>
        /// The nested loops add the nine snowflake images ten times each, 90 entries, then 14
        /// indicator images follow, 104 in total.
        /// </summary>
        private void LetItSnow()
        {
            var snowFlakes = new List<string>();

            //Define a list of snowflake
            for (int col = 1; col <= 10; col++)
            {
                for (int row = 1; row <= 9; row++)
                {
                    snowFlakes.Add($"pack://application:,,,/SnowFlakes;component/Snowflakes/snowflake{row}.png");
                }
            }

            //Define a list of additional images that fall with the snow
            for (int i = 1; i <= 14; i++)
            {
                snowFlakes.Add($"pack://application:,,,/{typeof(SettingsViewModel).Assembly.FullName};component/Resources/Images/Common/indicator{i}.jfif");
            }

            snow = new Snowfall(canvas, snowFlakes.ToArray());
            snow.VerticalSpeedRatio = 0.2;
            snow.SnowCoverage = 30;
            snow.Start();

            var fadeIn = 1000;
            // The canvas starts invisible so the falling images can fade in.
            canvas.Opacity = 0;

            // The delay continuation runs off the UI thread, so the animation is marshalled back
            // through the window's Dispatcher before touching the canvas.
            System.Threading.Tasks.Task
                .Delay(fadeIn)
                .ContinueWith(_ =>
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        var logoFadeInDuration = new TimeSpan(0, 0, 8);
                        // Given only a target, the animation runs from the current opacity, 0, to
                        // 1 over eight seconds, starting one second after the snow begins.
                        var doubleAnimation = new DoubleAnimation(1, logoFadeInDuration);
                        canvas.BeginAnimation(OpacityProperty, doubleAnimation);
                    }));
                });
        }
    }
}
