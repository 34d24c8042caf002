/*
 * Extends the DoubleUpDown numeric box with rounding, tracking of the display format, a cap on
 * input length and an adorner that shows the range. Every value passes through GetUpdatedValue. It
 * rounds the value to RoundTo, or to the Increment or Decrement step when OnIncrement or
 * OnDecrement has set the Incremented or Decremented flag, and then clears both flags.
 * UpdateFormatString is called from GetUpdatedValue, ConvertValueToText and ValueUpdated; it
 * rewrites FormatString to match the entered precision and can reset the step to one unit of the
 * last decimal place. OnLoaded builds the range adorner and wires focus and mouse handlers that
 * capture the mouse on focus and release it when focus leaves or a click lands outside.
 */
using PRIRONOR.Certificates.Common.Utils;
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Windows.Controls;

namespace NorreRo.Core.Common
{
    public class RoundingCommonDoubleUpDown : DoubleUpDown
    {
        /// <summary>
        /// Work that needs the template and the visual tree, such as the adorner layer and the
        /// Spinner, waits for Loaded. Rounding starts switched on.
        /// </summary>
        public RoundingCommonDoubleUpDown()
        {
            Loaded += OnLoaded;
            NotRoundFinerValue = false;
        }

        /// <summary>
        /// A dependency property identifying whether the value can be set to NaN.
        /// </summary>
        public static readonly DependencyProperty AllowValueNaNProperty =
            DependencyProperty.Register("AllowValueNaN", typeof(bool), typeof(RoundingCommonDoubleUpDown),
                new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets a value indicating whether the value can be set NaN directly.
        /// </summary>
        /// <value><c>true</c> if the value can be NaN; otherwise, <c>false</c>.</value>
        public bool AllowValueNaN
        {
            // When false, GetUpdatedValue turns a NaN value into null. The default is true.
            get => (bool)GetValue(AllowValueNaNProperty);
            set => SetValue(AllowValueNaNProperty, value);
        }

        /// <summary>
        /// A dependency property identifying the MaxLength value.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register("MaxLength", typeof(int), typeof(RoundingCommonDoubleUpDown),
                new PropertyMetadata(int.MaxValue));

        /// <summary>
        /// Gets or sets the MaxLength for the entire input
        /// </summary>
        /// <value>The maximum length.</value>
        public int MaxLength
        {
            // Read by OnPreviewTextInput. The default, int.MaxValue, leaves the length effectively
            // uncapped.
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        /// <summary>
        /// Plain CLR property, so it cannot be bound. When true, UpdateFormatString sets Increment
        /// and Decrement to one unit of the shown decimal place.
        /// </summary>
        public bool AutoAdjustIncrementAndDecrementValues { get; set; }

        /// <summary>
        /// A dependency property identifying the Preserve Format String property.
        /// </summary>
        public static readonly DependencyProperty PreserveFormatStringProperty =
            DependencyProperty.Register("PreserveFormatString", typeof(bool), typeof(RoundingCommonDoubleUpDown),
                new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value indicating whether the current format string is kept unchanged.
        /// </summary>
        /// <value><c>true</c> if the format string is preserved; otherwise, <c>false</c>.</value>
        public bool PreserveFormatString
        {
            // When true, UpdateFormatString leaves FormatString alone but may still adjust
            // Increment and Decrement.
            get => (bool)GetValue(PreserveFormatStringProperty);
            set => SetValue(PreserveFormatStringProperty, value);
        }

        /// <summary>
        /// Default true: ConvertTextToValue returns 0 for null or empty text instead of handing the
        /// text to the base parser.
        /// </summary>
        public static readonly DependencyProperty ConvertEmptyToZeroProperty =
            DependencyProperty.Register("ConvertEmptyToZero", typeof(bool), typeof(RoundingCommonDoubleUpDown), new PropertyMetadata(true));

        public bool ConvertEmptyToZero
        {
            get => (bool)GetValue(ConvertEmptyToZeroProperty);
            set => SetValue(ConvertEmptyToZeroProperty, value);
        }

        public static readonly DependencyProperty PreserveAllZerosAsEnteredProperty =
            DependencyProperty.Register("PreserveAllZerosAsEntered", typeof(bool?), typeof(RoundingCommonDoubleUpDown), new PropertyMetadata(false));

        public bool PreserveAllZerosAsEntered
        {
            // When true, UpdateFormatString builds its source string from the value and uses an N
            // format whose precision comes from GetFullDecimalCountIncludingTrailingZeroes.
            get => (bool)GetValue(PreserveAllZerosAsEnteredProperty);
            set => SetValue(PreserveAllZerosAsEnteredProperty, value);
        }

        /// <summary>
        /// A dependency property identifying the decrement.
        /// </summary>
        public static readonly DependencyProperty DecrementProperty =
            DependencyProperty.Register("Decrement", typeof(double?), typeof(RoundingCommonDoubleUpDown),
                new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the decrement.
        /// </summary>
        /// <value>The decrement.</value>
        public double? Decrement
        {
            // Null makes OnDecrement fall back to the base step. Otherwise OnDecrement subtracts
            // this amount and GetUpdatedValue rounds to it.
            get => (double?)GetValue(DecrementProperty);
            set => SetValue(DecrementProperty, value);
        }

        public static readonly DependencyProperty DisplayAdornerProperty =
            DependencyProperty.Register("DisplayAdorner", typeof(bool), typeof(RoundingCommonDoubleUpDown),
                new UIPropertyMetadata(true));

        public bool DisplayAdorner
        {
            get => (bool)GetValue(DisplayAdornerProperty);
            set
            {
                // The adorner is rebuilt only when the value is set through this setter. OnLoaded
                // also builds it.
                SetValue(DisplayAdornerProperty, value);
                ManageRangeAdorner();
            }
        }

        /// <summary>
        /// Gate for UpdateFormatString: while this is false, neither the format string nor the
        /// steps are changed.
        /// </summary>
        public static readonly DependencyProperty DisplayNumberAsEnteredProperty =
            DependencyProperty.Register("DisplayNumberAsEntered", typeof(bool), typeof(RoundingCommonDoubleUpDown), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value indicating whether to display the number as entered into the UI.
        /// </summary>
        /// <value><c>true</c> if the number is to be displayed as entered; otherwise, <c>false</c>.</value>
        public bool DisplayNumberAsEntered
        {
            get => (bool)GetValue(DisplayNumberAsEnteredProperty);
            set => SetValue(DisplayNumberAsEnteredProperty, value);
        }

        /// <summary>
        /// Mirrors IsKeyboardFocusWithin through OnIsKeyboardFocusWithinChanged, so bindings can
        /// observe focus anywhere inside the control.
        /// </summary>
        public static readonly DependencyProperty HasFocusDependency =
            DependencyProperty.Register("HasFocus", typeof(bool), typeof(RoundingCommonDoubleUpDown),
                new PropertyMetadata(false));

        public bool HasFocus
        {
            get => (bool)GetValue(HasFocusDependency);
            set => SetValue(HasFocusDependency, value);
        }

        /// <summary>
        /// A dependency property identifying the Max Number of Decimal Digits property.
        /// </summary>
        public static readonly DependencyProperty MaxNumberOfDecimalDigitsProperty =
            DependencyProperty.Register("MaxNumberOfDecimalDigits", typeof(int?), typeof(RoundingCommonDoubleUpDown),
                new PropertyMetadata(null));

        /// <summary>
        /// Caps the decimal count used for both the format string and the automatic step. Null
        /// means no cap.
        /// </summary>
        public int? MaxNumberOfDecimalDigits
        {
            get => (int?)GetValue(MaxNumberOfDecimalDigitsProperty);
            set => SetValue(MaxNumberOfDecimalDigitsProperty, value);
        }

        /// <summary>
        /// When true, GetUpdatedValue passes values through without rounding and skips its call to
        /// UpdateFormatString.
        /// </summary>
        public bool NotRoundFinerValue { get; set; }

        /// <summary>
        /// When true and Text is not blank, UpdateFormatString works from the raw Text (unless
        /// PreserveAllZerosAsEntered is set). The flag is also passed to the helpers that count
        /// decimals and build the format.
        /// </summary>
        public bool PreserveNotSignificantZero { get; set; }

        public static readonly DependencyProperty RangeDisplayFormatProperty =
            DependencyProperty.Register("RangeDisplayFormat", typeof(string), typeof(RoundingCommonDoubleUpDown),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// Handed to the range adorner together with Minimum and Maximum.
        /// </summary>
        public string RangeDisplayFormat
        {
            get => (string)GetValue(RangeDisplayFormatProperty);
            set => SetValue(RangeDisplayFormatProperty, value);
        }

        public static readonly DependencyProperty RoundToProperty =
            DependencyProperty.Register("RoundTo", typeof(double?), typeof(RoundingCommonDoubleUpDown), new PropertyMetadata(null));

        /// <summary>
        /// Step used to round values that do not come from the spin buttons. Null leaves those
        /// values unrounded.
        /// </summary>
        public double? RoundTo
        {
            get => (double?)GetValue(RoundToProperty);
            set => SetValue(RoundToProperty, value);
        }

        /// <summary>
        /// Set by OnDecrement or OnIncrement just before Value is assigned, and cleared by
        /// GetUpdatedValue, so only that one update rounds to the step.
        /// </summary>
        protected bool Decremented { get; set; }
        protected bool Incremented { get; set; }
        /// <summary>
        /// The adorner currently on the layer, kept so that ManageRangeAdorner can remove it before
        /// adding a new one.
        /// </summary>
        protected RangeDisplayAdorner<RoundingCommonDoubleUpDown> RangeAdorner = null;
        /// <summary>
        /// The value as GetUpdatedValue received it, before rounding. A NaN refused there is not
        /// stored.
        /// </summary>
        private double? ActualValue { get; set; }

        /// <summary>
        /// When true, LostFocus from the Spinner or from this control is marked handled while
        /// keyboard focus is still inside, and mouse capture is kept.
        /// </summary>
        public bool ExplicitLostFocusWithinHandling
        {
            get => (bool)GetValue(ExplicitLostFocusWithinHandlingProperty);
            set => SetValue(ExplicitLostFocusWithinHandlingProperty, value);
        }
        public static readonly DependencyProperty ExplicitLostFocusWithinHandlingProperty =
            DependencyProperty.Register("ExplicitLostFocusWithinHandling", typeof(bool), typeof(RoundingCommonDoubleUpDown), new PropertyMetadata(false));

        #region Overridden Methods

        /// <summary>
        /// Prevents this control from exceeding the max length supplied.
        /// </summary>
        /// <param name="e">E.</param>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            // Drops the keystroke once the TextBox already holds MaxLength characters. For
            // example, with MaxLength 5 and text 12345 the next character is blocked. A source
            // that is not a TextBox counts as length 0.
            e.Handled = ((e.OriginalSource as System.Windows.Controls.TextBox)?.Text?.Length ?? 0) >= MaxLength;
            base.OnPreviewTextInput(e);
        }

        protected override double? ConvertTextToValue(string text)
        {
            if (string.IsNullOrEmpty(text) && ConvertEmptyToZero)
            {
                return 0;
            }

            return base.ConvertTextToValue(text);
        }

        protected override string ConvertValueToText()
        {
            // Refreshes FormatString first, so the base formats Value with the precision just
            // derived.
            UpdateFormatString(Value);
            return base.ConvertValueToText();
        }

        protected override double? GetUpdatedValue(double? value)
        {
            // This return comes before the flags are cleared, so a pending Incremented or
            // Decremented flag stays set for the next call.
            if (value != null && !AllowValueNaN && double.IsNaN(value.Value)) return null;
            ActualValue = value;
            var newValue = value;

            if (!NotRoundFinerValue)
            {
                if (Incremented || Decremented)
                {
                    // Chooses the step: Increment after OnIncrement, Decrement after OnDecrement.
                    // A null or near-zero step becomes 1. For example, Increment 0.25 rounds with
                    // RoundToNearest(0.25), while a null Increment uses RoundToNearest(1).
                    var roundingValue = Incremented ? Increment : Decremented ? Decrement : RoundTo;
                    var toNearestVal = roundingValue ?? 1;
                    if (toNearestVal.AlmostEqual(0))
                        toNearestVal = 1;
                    if (newValue != null)
                        newValue = newValue.Value.RoundToNearest(toNearestVal);
                }
                else
                {
                    // Typed or bound values are rounded only when RoundTo is set.
                    if (RoundTo != null && newValue != null)
                        newValue = newValue.Value.RoundToNearest(RoundTo.Value);
                }

                // The format is recomputed from the rounded value, so the display precision
                // follows what is stored.
                UpdateFormatString(newValue);
            }
            // Clearing the flags here limits step rounding to the single update that followed the
            // button press.
            Decremented = false;
            Incremented = false;

            return newValue;
        }

        protected override void OnDecrement()
        {
            // don't auto select decrement.
            OnGotFocus(null);
            // Steps by Decrement when both it and Value are set, and flags the change so
            // GetUpdatedValue rounds to that step. Otherwise the base step logic runs and no flag
            // is set.
            if (Decrement != null && Value != null)
            {
                Decremented = true;
                Value = Value - Decrement;
            }
            else
            {
                base.OnDecrement();
            }
        }

        protected override void OnIncrement()
        {
            // don't auto select increment.
            OnGotFocus(null);
            // Same as OnDecrement, using Increment and the Incremented flag.
            if (Increment != null && Value != null)
            {
                Incremented = true;
                Value = Value + Increment;
            }
            else
            {
                base.OnIncrement();
            }
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            // Runs after the base handler, so HasFocus reflects the new focus state.
            HasFocus = (bool)e.NewValue;
        }

        #endregion Overridden Methods

        #region Private Methods

        protected virtual void UpdateFormatString(double? value)
        {
            // Does nothing unless DisplayNumberAsEntered is true and a value is present.
            if (!DisplayNumberAsEntered || value == null)
                return;

            var oldFormatString = FormatString;
            // The source string is normally the value printed with optional digit placeholders,
            // which drops zeros that carry no value (1.50 gives "1.5"). The raw Text is used
            // instead only when Text is not blank, PreserveNotSignificantZero is true and
            // PreserveAllZerosAsEntered is false.
            var strValue = string.IsNullOrWhiteSpace(Text) || !PreserveNotSignificantZero || PreserveAllZerosAsEntered ? value.Value.ToString("################.################") : Text;
            
            if (!PreserveFormatString)
            {
                // Builds the new format, calls OnFormatStringChanged with the old and new strings,
                // and pushes the result to any FormatString binding source.
                FormatString = PreserveAllZerosAsEntered ? GetFormatStringWithAllZeros(strValue) : strValue.GetFullFormatString(PreserveNotSignificantZero, MaxNumberOfDecimalDigits);
                OnFormatStringChanged(oldFormatString, FormatString);
                GetBindingExpression(FormatStringProperty)?.UpdateSource();
            }

            if (!AutoAdjustIncrementAndDecrementValues)
                return;
            int? decimalCount = strValue.GetFullDecimalCount(PreserveNotSignificantZero, MaxNumberOfDecimalDigits);
            // If no decimal count is found, Increment and Decrement are left untouched.
            if (decimalCount == null)
                return;
            Increment = null;
            Decrement = null;

            // The count is capped. For example, 5 counted decimals with a cap of 3 becomes 3.
            if (MaxNumberOfDecimalDigits != null && decimalCount > MaxNumberOfDecimalDigits)
                decimalCount = MaxNumberOfDecimalDigits;
            // The step is one unit in the last decimal place: 2 decimals give 10^-2 = 0.01, and 0
            // decimals give 1. Each step is pushed to its binding source.
            var adjencyFactor = Math.Pow(10, -1 * decimalCount.Value);
            Increment = adjencyFactor;
            GetBindingExpression(IncrementProperty)?.UpdateSource();
            Decrement = adjencyFactor;
            GetBindingExpression(DecrementProperty)?.UpdateSource();
        }

        /// <summary>
        /// Returns a standard N format whose precision is the decimal count including trailing
        /// zeros, capped by MaxNumberOfDecimalDigits. For example, a count of 3 with a cap of 2
        /// gives "N2".
        /// </summary>
        private string GetFormatStringWithAllZeros(string text)
        {
            var decimalCount = text.GetFullDecimalCountIncludingTrailingZeroes();
            if (MaxNumberOfDecimalDigits != null)
            {
                if (MaxNumberOfDecimalDigits.Value < decimalCount)
                {
                    decimalCount = MaxNumberOfDecimalDigits.Value;
                }
            }
            return string.Format("N{0}", decimalCount);
        }

        /// <summary>
        /// Empty override, so the base validation does not run for this control.
        /// </summary>
        protected override void ValidateValue(double? value)
        {
        }

        protected override void ValueUpdated()
        {
            base.ValueUpdated();
            // After the base finishes, the format is updated to follow the new Value.
            UpdateFormatString(Value);
        }

        private bool IsMouseInBounds()
        {
            // Tests the pointer, relative to this control, against a rectangle that starts at the
            // control's origin and is sized by Width and Height.
            var mousePos = Mouse.GetPosition(this);
            return new Rect(0, 0, Width, Height).Contains(mousePos);
        }

        private void ManageRangeAdorner()
        {
            // Uses the layer of the AdornerDecorator returned by GetParent, and otherwise the
            // layer that AdornerLayer.GetAdornerLayer finds. The old adorner is removed before a
            // new one is considered.
            AdornerLayer layer = null;
            var ancestor = this.GetParent<AdornerDecorator>();
            if (ancestor != null)
            {
                layer = ancestor.AdornerLayer;
            }

            layer = layer ?? AdornerLayer.GetAdornerLayer(this);

            if (layer != null && RangeAdorner != null)
            {
                layer.Remove(RangeAdorner);
            }
            RangeAdorner = null;
            if (DisplayAdorner)
            {
                // With no layer there is nothing to attach to, so no adorner is kept.
                if (layer == null || RangeAdorner != null)
                    return;
                // Display the range on an adorner
                RangeAdorner = new RangeDisplayAdorner<RoundingCommonDoubleUpDown>(this, x => x.Minimum,
                    x => x.Maximum, x => x.RangeDisplayFormat);
                layer.Add(RangeAdorner);
            }
        }

        private void OnGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            // Capturing the mouse on focus is what lets PreviewMouseDownOutsideCaptured receive
            // clicks outside the control.
            CaptureMouse();
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Runs on every Loaded. The Spinner handler is removed before it is added, so repeated
            // loads keep a single subscription.
            ManageRangeAdorner();

            GotFocus += OnGotFocus;
            LostFocus += OnLostFocus;

            if (Spinner != null && ExplicitLostFocusWithinHandling)
            {
                Spinner.LostFocus -= HandledValueSpinnerKeyboardFocusWithinHandler;
                Spinner.LostFocus += HandledValueSpinnerKeyboardFocusWithinHandler;
            }
            Mouse.AddPreviewMouseDownOutsideCapturedElementHandler(this, PreviewMouseDownOutsideCaptured);
        }

        private void HandledValueSpinnerKeyboardFocusWithinHandler(object sender, RoutedEventArgs e)
        {
            // Stops the Spinner's LostFocus from going further while keyboard focus remains inside
            // this control.
            if (IsKeyboardFocusWithin)
                e.Handled = true;
        }

        private void OnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            // Keeps capture when explicit handling is on and focus has only moved within the
            // control. Otherwise the capture is released.
            if (ExplicitLostFocusWithinHandling && IsKeyboardFocusWithin)
            {
                routedEventArgs.Handled = true;
                return;
            }
            
            ReleaseMouseCapture();
        }

        private void PreviewMouseDownOutsideCaptured(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // A press outside the control's bounds ends the capture taken in OnGotFocus.
            if (!IsMouseInBounds())
            {
                ReleaseMouseCapture();
            }
        }

        #endregion Private Methods
    }
}
