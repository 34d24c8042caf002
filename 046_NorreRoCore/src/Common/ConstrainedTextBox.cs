/*
 * Text box holding a nullable double Value that binds two-way by default, with Minimum and Maximum
 * shown through an adorner. Typed text is parsed with the current culture and pushed into Value,
 * either at once or after DelayTime milliseconds. Enter pushes the value when AcceptsReturn is
 * false, and losing focus pushes it and reformats the text. SettingFromText marks updates coming
 * from the text, so OnValueChanged rewrites the text only for changes made from outside. The mouse
 * is captured while the box has focus so that a press outside can release the capture.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.Common
{
    public class ConstrainedTextBox : FormattingTextBox
    {
        /// <summary>
        /// One-shot timer for the delayed update; it is replaced on each text change, so only the
        /// last change in a burst applies.
        /// </summary>
        private Timer _timer;

        public ConstrainedTextBox()
        {
            Loaded += OnLoaded;
        }

        public bool DisplayNumberAsEntered { get; set; }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            AdornerLayer adornerLayer = null;
            // Prefers the nearest AdornerDecorator's layer and falls back to the layer found for
            // this element.
            var parent = this.GetParent<AdornerDecorator>();
            if (parent != null)
                adornerLayer = parent.AdornerLayer;

            adornerLayer = (adornerLayer ?? AdornerLayer.GetAdornerLayer(this));
            if (adornerLayer != null)
            {
                // The adorner reads Minimum and Maximum through these lambdas rather than copies
                // of their values.
                var adorner = new RangeDisplayAdorner<ConstrainedTextBox>(this, x => x.Minimum, x => x.Maximum);
                adornerLayer.Add(adorner);
            }


            #region MouseCaptures
            GotFocus += OnGotFocus;
            LostFocus += OnLostFocus;

            // Fires while this box holds the capture and the mouse is pressed outside it.
            Mouse.AddPreviewMouseDownOutsideCapturedElementHandler(this, PreviewMouseDownOutsideCaptured);
            #endregion
        }


        /// <summary>
        /// Releases the mouse capture when the mouse is pressed outside the bounds of the text box
        /// </summary>
        private void PreviewMouseDownOutsideCaptured(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if(!IsMouseInBounds())
                ReleaseMouseCapture();
        }

        private bool IsMouseInBounds()
        {
            Point pos = Mouse.GetPosition(this);
            // The bounds are Width by Height from the box's own origin, the same coordinates as
            // pos.
            Rect posRect = new Rect(0, 0, Width, Height);
            return posRect.Contains(pos);
        }

        private void OnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            ReleaseMouseCapture();
        }

        private void OnGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            CaptureMouse();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // In multi-line mode Enter inserts a line, so it only commits the value when returns
            // are not accepted.
            if (!AcceptsReturn)
            {
                if ((e.Key == Key.Enter) || (e.Key == Key.Return))
                    UpdateValue();
            }
            base.OnKeyDown(e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // Disposing the timer stops a pending delayed update from running after the update
            // below.
            _timer?.Dispose();
            // true also rewrites Text in the full number format.
            UpdateValue(true);
        }

        private void UpdateValue(bool updateText = false)
        {
            double? value = null;

            // Empty or non-numeric text fails to parse and leaves value null, which clears Value.
            if (double.TryParse(Text, NumberStyles.Any, CultureInfo.CurrentCulture, out var d))
                value = d;

            SetValue(value, updateText);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            Action updateSource = () =>
            {
                base.OnTextChanged(e);
                UpdateValue();
            };

            // With no delay, base handling and the value update run at once, in the text change.
            if (DelayTime == 0)
            {
                updateSource.Invoke();
                return;
            }

            // If we get this far, reset/start the timer
            _timer?.Dispose();

            // A timer callback runs on a thread-pool thread, so the update goes through the UI
            // dispatcher; Timeout.Infinite makes it fire once. base.OnTextChanged, and with it the
            // TextChanged event, is delayed as well.
            _timer = new Timer(o =>
            {
                Application.Current.Dispatcher.Invoke(updateSource);
                _timer.Dispose();
            },
            null, DelayTime, Timeout.Infinite);
        }

        #region Properties

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double?), typeof(ConstrainedTextBox), new PropertyMetadata(null));

        public double? Minimum
        {
            get { return (double?)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double?), typeof(ConstrainedTextBox), new PropertyMetadata(null));

        public double? Maximum
        {
            get { return (double?)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public static readonly DependencyProperty DelayTimeProperty =
            DependencyProperty.Register("DelayTime", typeof(int), typeof(ConstrainedTextBox), new UIPropertyMetadata(0));

        public int DelayTime
        {
            get { return (int)GetValue(DelayTimeProperty); }
            set { SetValue(DelayTimeProperty, value); }
        }

        /// <summary>
        /// Two-way by default, so a binding written without a Mode still receives values typed into
        /// the box.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                "Value",
                typeof(double?),
                typeof(ConstrainedTextBox),
                new FrameworkPropertyMetadata(null, OnValueChanged) { BindsTwoWayByDefault = true });

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ConstrainedTextBox ctb))
                return;

            if (e.NewValue is double? || e.NewValue == null)
            {
                double? value = (double?)e.NewValue;
                // While SettingFromText is set the change came from typing, so Text is left alone
                // and the caret does not jump.
                if (ctb.SettingFromText == false)
                    ctb.UpdateText(value);
                return;
            }

            ctb.TextFormat = null;
        }

        protected void UpdateText(double? val)
        {
            // A null value shows as empty text.
            Text = !val.HasValue ? string.Empty : val.Value.ToString(val.Value.GetFullFormatString());
        }

        protected bool SettingFromText { get; set; }

        private void SetValue(double? value, bool updateText)
        {
            // The flag spans only the SetValue call, so OnValueChanged, which runs inside it, sees
            // true.
            SettingFromText = true;
            SetValue(ValueProperty, value);
            SettingFromText = false;
            if (updateText)
                UpdateText(value);

            // The binding source is updated explicitly, so the bound property gets the value even
            // when the binding has not pushed it.
            var be = GetBindingExpression(ValueProperty);
            be?.UpdateSource();
        }

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        #endregion
    }
}
