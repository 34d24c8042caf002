/*
 * Extends the Xceed toolkit decimal up/down box with a second "range" spinner, a min/max adorner
 * drawn over the text box, and optional forced syncing between Text and Value. OnApplyTemplate
 * fetches the template parts. Spin events from PART_RangeSpinner pass through OnRangeSpin and
 * DoRangeIncrease/DoRangeDecrease. They end in either the bound range commands or a scaling of
 * Readability, followed by a recompute of the allowed spin directions. Readability rewrites
 * FormatString, and that change, like Minimum, Maximum, Loaded and visual parent changes, rebuilds
 * the adorner through ManageRangeAdorner. Two non-public members of the base class are reached
 * through cached reflection, and Dispose removes the focus, load and template-part subscriptions.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using NorreRo.Controls.Automation;
using NorreRo.Core.Common;
using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.Shared;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Primitives;

namespace NorreRo.Controls
{
    /// <summary>
    ///     An up/down decimal input box.
    /// </summary>
    [TemplatePart(Name = "PART_RangeSpinner", Type = typeof(Spinner))]
    public class DecimalUpDown : Xceed.Wpf.Toolkit.DecimalUpDown, IDisposable
    {
        /// <summary>
        /// Upper bound on the position GetLastSignificantFractionalDigitPosition may report for
        /// Readability before the Increase range direction is refused.
        /// </summary>
        internal const int MaximumReadabilityPrecision = 16;

        /// <summary>
        /// The single live adorner; ManageRangeAdorner disposes and replaces it on every call, so
        /// at most one exists per control.
        /// </summary>
        private DecimalRangeAdorner<TextBox> _rangeAdorner;
        private bool _disposed = false;
        /// <summary>
        /// Last PreviewLostKeyboardFocus arguments; OnLostFocusHandler reuses their keyboard device
        /// and timestamp to build a synthetic LostKeyboardFocus for the text box.
        /// </summary>
        private KeyboardFocusChangedEventArgs _currentFocusChangedArgs;

        /// <summary>
        /// Handle on the base class's non-public text parser, resolved once when the type
        /// initializes and invoked by ConvertTextToValueReflected with the current and new text.
        /// </summary>
        private static readonly MethodInfo _convertTextToValueCoreMethodInfo = typeof(CommonNumericUpDown<decimal>).GetMethod(
            "ConvertTextToValueCore",
            BindingFlags.NonPublic | BindingFlags.Instance
        );

        /// <summary>
        /// Handle on the base class's non-public IsInvalid flag, read and written through
        /// IsInvalidReflected.
        /// </summary>
        private static readonly PropertyInfo _isInvalidPropertyInfo = typeof(CommonNumericUpDown<decimal>).GetProperty(
            "IsInvalid",
            BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.SetProperty
        );

        #region Public Dependency Properties

        /// <summary>
        /// Set true by any bubbling GotFocus and false only when LostFocus arrives with keyboard
        /// focus fully outside the control.
        /// </summary>
        public static readonly DependencyProperty IsUpDownFocusedProperty = DependencyProperty.Register(
            nameof(IsUpDownFocused),
            typeof(bool),
            typeof(DecimalUpDown)
        );

        /// <summary>
        /// Defaults to true; every change rebuilds or removes the adorner through
        /// ManageRangeAdorner.
        /// </summary>
        public static readonly DependencyProperty DisplayRangeAdornerProperty = DependencyProperty.Register(
            nameof(DisplayRangeAdorner),
            typeof(bool),
            typeof(DecimalUpDown),
            new UIPropertyMetadata(true, OnDisplayRangeAdornerChanged)
        );

        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
            nameof(Label),
            typeof(string),
            typeof(DecimalUpDown),
            new PropertyMetadata(null)
        );

        public static readonly DependencyProperty LabelTemplateProperty = DependencyProperty.Register(
            nameof(LabelTemplate),
            typeof(DataTemplate),
            typeof(DecimalUpDown),
            new PropertyMetadata(null)
        );

        public static readonly DependencyProperty PostfixProperty = DependencyProperty.Register(
            nameof(Postfix),
            typeof(string),
            typeof(DecimalUpDown),
            new PropertyMetadata(null)
        );

        public static readonly DependencyProperty PostfixTemplateProperty = DependencyProperty.Register(
            nameof(PostfixTemplate),
            typeof(DataTemplate),
            typeof(DecimalUpDown),
            new PropertyMetadata(null)
        );

        /// <summary>
        /// Read only inside SetValidRangeSpinDirection, where both this and AllowRangeSpin must be
        /// true for any range direction to be enabled.
        /// </summary>
        public static readonly DependencyProperty ShowRangeButtonSpinnerProperty = DependencyProperty.Register(
            nameof(ShowRangeButtonSpinner),
            typeof(bool),
            typeof(DecimalUpDown),
            new UIPropertyMetadata(false)
        );

        /// <summary>
        /// Defaults to true; a change recomputes the range spinner's directions, and when false
        /// OnRangeSpinnerSpin ignores spins.
        /// </summary>
        public static readonly DependencyProperty AllowRangeSpinProperty = DependencyProperty.Register(
            nameof(AllowRangeSpin),
            typeof(bool),
            typeof(DecimalUpDown),
            new UIPropertyMetadata(true, OnRangeSpinChanged)
        );

        public static readonly DependencyProperty IncreaseRangeCommandParameterProperty = DependencyProperty.Register(
            nameof(IncreaseRangeCommandParameter),
            typeof(object),
            typeof(DecimalUpDown),
            new UIPropertyMetadata(null)
        );

        public static readonly DependencyProperty DecreaseRangeCommandParameterProperty = DependencyProperty.Register(
            nameof(DecreaseRangeCommandParameter),
            typeof(object),
            typeof(DecimalUpDown),
            new UIPropertyMetadata(null)
        );

        /// <summary>
        /// Nullable; when set, it drives FormatString and serves as the fallback range target when
        /// a range command is null.
        /// </summary>
        public static readonly DependencyProperty ReadabilityProperty = DependencyProperty.Register(
            nameof(Readability),
            typeof(decimal?),
            typeof(DecimalUpDown),
            new UIPropertyMetadata(null, OnReadabilityChanged)
        );

        /// <summary>
        /// Step used by DecrementValue, and the fallback step for IncrementValue when Increment is
        /// null.
        /// </summary>
        public static readonly DependencyProperty DecrementProperty = DependencyProperty.Register(
            nameof(Decrement),
            typeof(decimal?),
            typeof(DecimalUpDown),
            new UIPropertyMetadata(null)
        );

        public static readonly DependencyProperty LayoutProperty = DependencyProperty.Register(
            nameof(Layout),
            typeof(UberLayoutMode),
            typeof(DecimalUpDown),
            new PropertyMetadata(UberLayoutMode.TopBottom)
        );

        /// <summary>
        /// Defaults to true, so each value spin pushes Value to the binding source at once instead
        /// of waiting for the binding's own trigger.
        /// </summary>
        public static readonly DependencyProperty UpdateSourceOnSpinProperty = DependencyProperty.Register(
            nameof(UpdateSourceOnSpin),
            typeof(bool),
            typeof(DecimalUpDown),
            new UIPropertyMetadata(true)
        );

        public static readonly DependencyProperty ManualEditEnabledProperty = DependencyProperty.Register(
            nameof(ManualEditEnabled),
            typeof(bool),
            typeof(DecimalUpDown),
            new UIPropertyMetadata(true)
        );

        public static readonly DependencyProperty DirectConnectionAvailableProperty = DependencyProperty.Register(
            nameof(DirectConnectionAvailable),
            typeof(bool),
            typeof(DecimalUpDown),
            new UIPropertyMetadata(false)
        );

        public static readonly DependencyProperty DirectConnectionEnabledProperty = DependencyProperty.Register(
            nameof(DirectConnectionEnabled),
            typeof(bool),
            typeof(DecimalUpDown),
            new UIPropertyMetadata(false)
        );

        /// <summary>
        /// Defaults to false; when true, CommitInput and OnTextChanged route through
        /// ForcedTextAndValueSync instead of relying on base behavior alone.
        /// </summary>
        public static readonly DependencyProperty ForceSyncTextAndValueProperty = DependencyProperty.Register(
            nameof(ForceSyncTextAndValue),
            typeof(bool),
            typeof(DecimalUpDown),
            new UIPropertyMetadata(false)
        );

        /// <summary>
        /// Changing either range command moves its CanExecuteChanged subscription so spinner
        /// directions follow the command's state.
        /// </summary>
        public static readonly DependencyProperty IncreaseRangeCommandProperty = DependencyProperty.Register(
            nameof(IncreaseRangeCommand),
            typeof(ICommand),
            typeof(DecimalUpDown),
            new UIPropertyMetadata(null, OnIncreaseRangeCommandChanged)
        );

        public static readonly DependencyProperty DecreaseRangeCommandProperty = DependencyProperty.Register(
            nameof(DecreaseRangeCommand),
            typeof(ICommand),
            typeof(DecimalUpDown),
            new UIPropertyMetadata(null, OnDecreaseRangeCommandChanged)
        );

        public static readonly DependencyProperty DirectConnectionCommandProperty = DependencyProperty.Register(
            nameof(DirectConnectionCommand),
            typeof(ICommand),
            typeof(DecimalUpDown),
            new UIPropertyMetadata(null)
        );

        /// <summary>
        /// Raised by OnRangeSpin before the direction is acted on, so subscribers see the spin even
        /// when that direction is disabled.
        /// </summary>
        public event EventHandler<SpinEventArgs> RangeSpinned;
        #endregion

        #region Public Properties

        public UberLayoutMode Layout
        {
            get { return (UberLayoutMode) GetValue(LayoutProperty); }
            set { SetValue(LayoutProperty, value); }
        }

        public bool IsUpDownFocused
        {
            get { return (bool) GetValue(IsUpDownFocusedProperty); }
            set { SetValue(IsUpDownFocusedProperty, value); }
        }

        public bool DisplayRangeAdorner
        {
            get { return (bool) GetValue(DisplayRangeAdornerProperty); }
            set { SetValue(DisplayRangeAdornerProperty, value); }
        }

        protected Spinner RangeSpinner { get; private set; }
        protected ButtonSpinner ValueSpinner { get; private set; }
        protected WatermarkTextBox ValueTextBox { get; private set; }

        public decimal? Readability
        {
            get { return (decimal?) GetValue(ReadabilityProperty); }
            set { SetValue(ReadabilityProperty, value); }
        }

        public bool ShowRangeButtonSpinner
        {
            get { return (bool) GetValue(ShowRangeButtonSpinnerProperty); }
            set { SetValue(ShowRangeButtonSpinnerProperty, value); }
        }

        public bool AllowRangeSpin
        {
            get { return (bool) GetValue(AllowRangeSpinProperty); }
            set { SetValue(AllowRangeSpinProperty, value); }
        }

        public ICommand IncreaseRangeCommand
        {
            get { return (ICommand) GetValue(IncreaseRangeCommandProperty); }
            set { SetValue(IncreaseRangeCommandProperty, value); }
        }

        public object IncreaseRangeCommandParameter
        {
            get { return GetValue(IncreaseRangeCommandParameterProperty); }
            set { SetValue(IncreaseRangeCommandParameterProperty, value); }
        }

        public ICommand DirectConnectionCommand
        {
            get { return (ICommand) GetValue(DirectConnectionCommandProperty); }
            set { SetValue(DirectConnectionCommandProperty, value); }
        }

        public ICommand DecreaseRangeCommand
        {
            get { return (ICommand) GetValue(DecreaseRangeCommandProperty); }
            set { SetValue(DecreaseRangeCommandProperty, value); }
        }

        public object DecreaseRangeCommandParameter
        {
            get { return GetValue(DecreaseRangeCommandParameterProperty); }
            set { SetValue(DecreaseRangeCommandParameterProperty, value); }
        }

        public decimal? Decrement
        {
            get { return (decimal?) GetValue(DecrementProperty); }
            set { SetValue(DecrementProperty, value); }
        }

        public bool UpdateSourceOnSpin
        {
            get { return (bool) GetValue(UpdateSourceOnSpinProperty); }
            set { SetValue(UpdateSourceOnSpinProperty, value); }
        }

        public bool ManualEditEnabled
        {
            get { return (bool) GetValue(ManualEditEnabledProperty); }
            set { SetValue(ManualEditEnabledProperty, value); }
        }

        public bool DirectConnectionAvailable
        {
            get { return (bool) GetValue(DirectConnectionAvailableProperty); }
            set { SetValue(DirectConnectionAvailableProperty, value); }
        }

        public bool DirectConnectionEnabled
        {
            get { return (bool) GetValue(DirectConnectionEnabledProperty); }
            set { SetValue(DirectConnectionEnabledProperty, value); }
        }

        public bool ForceSyncTextAndValue
        {
            get { return (bool) GetValue(ForceSyncTextAndValueProperty); }
            set { SetValue(ForceSyncTextAndValueProperty, value); }
        }
        #endregion

        /// <summary>
        /// Clipping is on by default, which sends ConvertTextToValue straight to the base parser;
        /// the custom parse path runs only when a consumer sets it to false.
        /// </summary>
        public DecimalUpDown()
        {
            ClipValueToMinMax = true;
        }

        /// <summary>
        /// Calls the base parser through reflection; the boxed result is unboxed to decimal, so a
        /// null return from the invoked method would throw here.
        /// </summary>
        protected decimal ConvertTextToValueReflected(string currentValueText, string text)
        {
            return (decimal) _convertTextToValueCoreMethodInfo.Invoke(this, new object[] {currentValueText, text});
        }

        protected bool IsInvalidReflected
        {
            get { return (bool) _isInvalidPropertyInfo.GetValue(this); }
            set { _isInvalidPropertyInfo.SetValue(this, value); }
        }

        #region Range Adorner

        /// <summary>
        /// Static change callback that forwards to the instance overload; the as-cast skips any
        /// object that is not this control.
        /// </summary>
        private static void OnDisplayRangeAdornerChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as DecimalUpDown)?.OnDisplayRangeAdornerChanged((bool) e.OldValue, (bool) e.NewValue);
        }

        protected virtual void OnDisplayRangeAdornerChanged(bool oldValue, bool newValue)
        {
            ManageRangeAdorner();
        }
        #endregion

        #region Label

        public string Label
        {
            get { return (string) GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public DataTemplate LabelTemplate
        {
            get { return (DataTemplate) GetValue(LabelTemplateProperty); }
            set { SetValue(LabelTemplateProperty, value); }
        }
        #endregion

        #region Postfix

        public object Postfix
        {
            get { return GetValue(PostfixProperty); }
            set { SetValue(PostfixProperty, value); }
        }

        public DataTemplate PostfixTemplate
        {
            get { return (DataTemplate) GetValue(PostfixTemplateProperty); }
            set { SetValue(PostfixTemplateProperty, value); }
        }
        #endregion

        #region Range Handling

        /// <summary>
        /// Handlers are attached here rather than in the constructor, and Dispose detaches the same
        /// four.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            Loaded += OnLoadedHandler;
            GotFocus += OnGotFocusHandler;
            LostFocus += OnLostFocusHandler;
            PreviewLostKeyboardFocus += PreviewLostKeyboardFocusHandler;
        }

        /// <summary>
        /// At load the visual tree is present, so the adorner layer lookup in ManageRangeAdorner
        /// can succeed.
        /// </summary>
        private void OnLoadedHandler(object sender, RoutedEventArgs e)
        {
            ManageRangeAdorner();
        }

        private void OnGotFocusHandler(object sender, RoutedEventArgs e)
        {
            IsUpDownFocused = true;
        }

        /// <summary>
        /// LostFocus bubbles from inner parts. If keyboard focus is still inside the control, for
        /// example when moving from the text box to a spinner button, the event is swallowed and
        /// IsUpDownFocused stays true.
        /// </summary>
        private void OnLostFocusHandler(object sender, RoutedEventArgs e)
        {
            if (IsKeyboardFocusWithin)
            {
                e.Handled = true;
                return;
            }

            // When Spinner arrows are clicked focus is quickly taken out of control and given back. The logic there determines when IsInvalid is set and it will not be set in this case.
            // Text box needs to also lose its keyboard focus
            if (ValueTextBox != null && e.OriginalSource != ValueTextBox && _currentFocusChangedArgs != null)
            {
                // Raises a synthetic LostKeyboardFocus on the text box with a null new focus
                // target, built from the last preview arguments.
                ValueTextBox.RaiseEvent(
                    new KeyboardFocusChangedEventArgs(_currentFocusChangedArgs.KeyboardDevice, _currentFocusChangedArgs.Timestamp, ValueTextBox, null)
                    {
                        RoutedEvent = Keyboard.LostKeyboardFocusEvent,
                        Source = ValueTextBox,
                        Handled = false
                    });
            }

            IsUpDownFocused = false;
        }

        /// <summary>
        /// Runs before LostFocus, so OnLostFocusHandler sees the arguments of the same focus
        /// change.
        /// </summary>
        private void PreviewLostKeyboardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            _currentFocusChangedArgs = e;
        }

        private static void OnIncreaseRangeCommandChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as DecimalUpDown)?.OnIncreaseRangeCommandChanged((ICommand) e.OldValue, (ICommand) e.NewValue);
        }

        /// <summary>
        /// Unsubscribing the old command first prevents a replaced command from still triggering
        /// direction updates on this control.
        /// </summary>
        protected virtual void OnIncreaseRangeCommandChanged(ICommand oldValue, ICommand newValue)
        {
            if (oldValue != null) oldValue.CanExecuteChanged -= RangeCommandCanExecuteChanged;
            if (newValue != null) newValue.CanExecuteChanged += RangeCommandCanExecuteChanged;

            SetValidRangeSpinDirection();
        }

        /// <summary>
        /// Shared by both range commands; either one's CanExecute change re-evaluates both
        /// directions.
        /// </summary>
        private void RangeCommandCanExecuteChanged(object sender, EventArgs e)
        {
            SetValidRangeSpinDirection();
        }

        private static void OnDecreaseRangeCommandChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as DecimalUpDown)?.OnDecreaseRangeCommandChanged((ICommand) e.OldValue, (ICommand) e.NewValue);
        }

        protected virtual void OnDecreaseRangeCommandChanged(ICommand oldValue, ICommand newValue)
        {
            if (oldValue != null) oldValue.CanExecuteChanged -= RangeCommandCanExecuteChanged;
            if (newValue != null) newValue.CanExecuteChanged += RangeCommandCanExecuteChanged;

            SetValidRangeSpinDirection();
        }

        private static void OnRangeSpinChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as DecimalUpDown)?.SetValidRangeSpinDirection();
        }
        #endregion

        private static void OnReadabilityChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as DecimalUpDown)?.OnReadabilityChanged((decimal?) e.OldValue, (decimal?) e.NewValue);
        }

        /// <summary>
        /// A null Readability leaves FormatString and the spin directions as they were. Setting
        /// FormatString also fires OnFormatStringChanged, which rebuilds the adorner.
        /// </summary>
        protected virtual void OnReadabilityChanged(decimal? oldValue, decimal? newValue)
        {
            if (newValue.HasValue)
            {
                FormatString = newValue.Value.CreateFullFormatString(0);
                SetValidRangeSpinDirection();
            }
        }

        /// <summary>
        /// A new visual parent can mean a different adorner layer, so the adorner is recreated
        /// against the current tree.
        /// </summary>
        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);

            ManageRangeAdorner();
        }

        protected override void OnMinimumChanged(decimal? oldValue, decimal? newValue)
        {
            base.OnMinimumChanged(oldValue, newValue);

            ManageRangeAdorner();
        }

        protected override void OnMaximumChanged(decimal? oldValue, decimal? newValue)
        {
            base.OnMaximumChanged(oldValue, newValue);

            ManageRangeAdorner();
        }

        protected override void OnFormatStringChanged(string oldValue, string newValue)
        {
            base.OnFormatStringChanged(oldValue, newValue);

            ManageRangeAdorner();
        }

        /// <summary>
        /// Ignores both arguments and computes from the control's own properties. Example:
        /// Increment null, Decrement 0.5, Value 9.8, Maximum 10 gives 10.3, clipped to 10. With
        /// Value null the result is just the step, 0.5.
        /// </summary>
        protected override decimal IncrementValue(decimal value, decimal increment)
        {
            decimal incr = Increment != null ? Increment.Value : Decrement != null ? Decrement.Value : decimal.Zero;
            decimal newValue = Value != null ? Value.Value + incr : incr;
            if (Maximum != null)
            {
                if (Maximum.Value < newValue)
                    newValue = Maximum.Value;
            }

            return newValue;
        }

        /// <summary>
        /// Mirror of IncrementValue with Decrement preferred. Example: Decrement 2, Value null,
        /// Minimum 0 gives -2, clipped up to 0. With neither step set the step is zero and Value is
        /// returned unchanged.
        /// </summary>
        protected override decimal DecrementValue(decimal value, decimal increment)
        {
            decimal incr = Decrement != null ? Decrement.Value : Increment != null ? Increment.Value : decimal.Zero;
            decimal newValue = Value != null ? Value.Value - incr : -incr;
            if (Minimum != null)
            {
                if (Minimum.Value > newValue)
                    newValue = Minimum.Value;
            }

            return newValue;
        }

        /// <summary>
        /// With the RejectLostFocusOnInvalid attached property set, spins are ignored unless
        /// keyboard focus is inside the control.
        /// </summary>
        protected override void OnSpin(SpinEventArgs e)
        {
            if ((bool) GetValue(ValidationBehaviorHelper.RejectLostFocusOnInvalidProperty) && !IsKeyboardFocusWithin)
                return;

            base.OnSpin(e);

            if (UpdateSourceOnSpin)
            {
                // Null when Value is not bound, in which case nothing is pushed.
                var binding = GetBindingExpression(ValueProperty);

                binding?.UpdateSource();
            }
        }

        /// <summary>
        /// Each part's old handler is removed before the part is re-fetched, so reapplying the
        /// template neither double-subscribes nor keeps old parts wired.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (RangeSpinner != null) RangeSpinner.Spin -= OnRangeSpinnerSpin;

            RangeSpinner = GetTemplateChild("PART_RangeSpinner") as Spinner;

            if (RangeSpinner != null) RangeSpinner.Spin += OnRangeSpinnerSpin;

            // Must follow the RangeSpinner assignment, since SetValidRangeSpinDirection returns
            // early while it is null.
            SetValidRangeSpinDirection();

            if (ValueSpinner != null) ValueSpinner.LostFocus -= HandledValueSpinnerKeyboardFocusWithinHandler;

            ValueSpinner = GetTemplateChild("PART_Spinner") as ButtonSpinner;

            if (ValueSpinner != null) ValueSpinner.LostFocus += HandledValueSpinnerKeyboardFocusWithinHandler;
            
            ValueTextBox = GetTemplateChild("PART_TextBox") as WatermarkTextBox;
        }

        /// <summary>
        /// Stops a LostFocus from the value spinner from bubbling to OnLostFocusHandler while focus
        /// remains inside the control.
        /// </summary>
        private void HandledValueSpinnerKeyboardFocusWithinHandler(object sender, RoutedEventArgs e)
        {
            if (IsKeyboardFocusWithin)
                e.Handled= true;
        }

        /// <summary>
        /// Custom path only when ClipValueToMinMax is false. Empty or null text yields a null
        /// Value. Text equal to the formatted current value (e.g. "1.50" for Value 1.5) returns
        /// Value unparsed and clears the invalid flag; other text goes to the base's non-public
        /// parser.
        /// </summary>
        protected override decimal? ConvertTextToValue(string text)
        {
            if (ClipValueToMinMax)
            {
                return base.ConvertTextToValue(text);
            }

            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            string currentValueText = ConvertValueToText();
            if (Equals(currentValueText, text))
            {
                IsInvalidReflected = false;
                return Value;
            }

            var value = ConvertTextToValueReflected(currentValueText, text);

            return value;
        }

        /// <summary>
        /// Without ForceSyncTextAndValue this is plain base behavior.
        /// </summary>
        public override bool CommitInput()
        {
            if (!ForceSyncTextAndValue)
                return base.CommitInput();

            return ForcedTextAndValueSync();
        }

        /// <summary>
        /// After base handling, the forced sync runs only when Text again equals the old text,
        /// ignoring case, and it then pushes newValue through ForcedTextAndValueSync.
        /// </summary>
        protected override void OnTextChanged(string oldValue, string newValue)
        {
            // Default logic handles the condition "Invalidate !e => Release !e => Invalidate e" vaguely.
            base.OnTextChanged(oldValue, newValue);

            if (!ForceSyncTextAndValue)
                return;

            if (string.Equals(Text, oldValue, StringComparison.OrdinalIgnoreCase))
                ForcedTextAndValueSync(newValue);
        }

        /// <summary>
        /// With no text given, the current Text is used. When the control is already invalid, a
        /// single sync from that text runs.
        /// </summary>
        private bool ForcedTextAndValueSync(string text = null)
        {
            // Documented behavior of base.CommitInput();
            // Update the Value property with any value in the TextBox then ensure a consistent state between Text and Value.
            if (text == null)
                text = Text;

            if (IsInvalidReflected)
                return SyncTextAndValueProperties(true, text);

            // The Default logic is confused about differences between Invalidate !e => Release !e => Invalidate e/Values changed.
            bool preclear = SyncTextAndValueProperties(true, null);
            bool revalid = SyncTextAndValueProperties(true, text);

            return preclear && revalid;
        }

        /// <summary>
        /// Commands take precedence per direction, and Readability is the fallback only when that
        /// direction's command is null. Example with no commands: Readability 1 enables Increase
        /// only, because Decrease needs a value below 1; Readability 0.01 enables both.
        /// </summary>
        protected void SetValidRangeSpinDirection()
        {
            if (RangeSpinner == null) return;

            ValidSpinDirections validRangeSpinDirections = ValidSpinDirections.None;

            if (AllowRangeSpin && ShowRangeButtonSpinner)
            {
                if (IncreaseRangeCommand != null)
                {
                    if (IncreaseRangeCommand.CanExecute(IncreaseRangeCommandParameter))
                        validRangeSpinDirections |= ValidSpinDirections.Increase;
                }
                else if (Readability != null)
                {
                    // Increase stops once the last significant fractional digit reaches
                    // MaximumReadabilityPrecision, matching the guard in OnRangeIncrease.
                    if (Readability.Value.GetLastSignificantFractionalDigitPosition() < MaximumReadabilityPrecision)
                        validRangeSpinDirections |= ValidSpinDirections.Increase;
                }

                if (DecreaseRangeCommand != null)
                {
                    if (DecreaseRangeCommand.CanExecute(DecreaseRangeCommandParameter))
                        validRangeSpinDirections |= ValidSpinDirections.Decrease;
                }
                else if (Readability != null)
                {
                    if (Readability.Value < 1)
                        validRangeSpinDirections |= ValidSpinDirections.Decrease;
                }
            }

            // Assigned on every call, so with the range feature off or hidden the spinner is set
            // to None.
            RangeSpinner.ValidSpinDirection = validRangeSpinDirections;
        }

        /// <summary>
        /// Disallowed or read-only spins are left unhandled and dropped; otherwise the spin is
        /// marked handled and processed.
        /// </summary>
        private void OnRangeSpinnerSpin(object sender, SpinEventArgs e)
        {
            if (!AllowRangeSpin || IsReadOnly)
            {
                return;
            }

            e.Handled = true;
            OnRangeSpin(e);
        }

        /// <summary>
        /// When RangeSpinner is null the null-conditional yields null, which is not equal to false,
        /// so OnRangeDecrease still runs; only a present spinner lacking the flag blocks it.
        /// </summary>
        internal void DoRangeDecrease()
        {
            if (RangeSpinner?.ValidSpinDirection.HasFlag(ValidSpinDirections.Decrease) == false)
            {
                return;
            }

            OnRangeDecrease();
        }

        /// <summary>
        /// Same null rule as DoRangeDecrease, applied to the Increase flag.
        /// </summary>
        internal void DoRangeIncrease()
        {
            if (RangeSpinner?.ValidSpinDirection.HasFlag(ValidSpinDirections.Increase) == false)
            {
                return;
            }

            OnRangeIncrease();
        }

        /// <summary>
        /// The focus check comes before the null check, so a null argument is returned from
        /// silently when focus is outside and the rejection property is set.
        /// </summary>
        protected virtual void OnRangeSpin(SpinEventArgs e)
        {
            if ((bool) GetValue(ValidationBehaviorHelper.RejectLostFocusOnInvalidProperty) && !IsKeyboardFocusWithin)
                return;

            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            RangeSpinned?.Invoke(this, e);

            // Any direction other than Increase is treated as Decrease.
            if (e.Direction == SpinDirection.Increase)
            {
                DoRangeIncrease();
            }
            else
            {
                DoRangeDecrease();
            }
        }

        /// <summary>
        /// With no command, each step scales Readability by 0.1, e.g. 0.01 to 0.001, up to the
        /// precision cap. Its change callback then rewrites FormatString, and the directions are
        /// recomputed at the end.
        /// </summary>
        protected void OnRangeIncrease()
        {
            if (IncreaseRangeCommand != null)
            {
                if (IncreaseRangeCommand.CanExecute(IncreaseRangeCommandParameter))
                    IncreaseRangeCommand.Execute(IncreaseRangeCommandParameter);
            }
            else
            {
                if (Readability != null)
                {
                    if (Readability.Value.GetLastSignificantFractionalDigitPosition() < MaximumReadabilityPrecision)
                        Readability *= 0.1M;
                }
            }

            SetValidRangeSpinDirection();
        }

        /// <summary>
        /// With no command, each step scales Readability by 10 while it is below 1, e.g. 0.01 to
        /// 0.1 to 1. At 1 no further decrease occurs, and SetValidRangeSpinDirection then clears
        /// the Decrease flag.
        /// </summary>
        protected void OnRangeDecrease()
        {
            if (DecreaseRangeCommand != null)
            {
                if (DecreaseRangeCommand.CanExecute(DecreaseRangeCommandParameter))
                    DecreaseRangeCommand.Execute(DecreaseRangeCommandParameter);
            }
            else
            {
                if (Readability != null)
                {
                    if (Readability < 1)
                        Readability *= 10;
                }
            }

            SetValidRangeSpinDirection();
        }

        /// <summary>
        /// The layer is found from the given decorator, then the nearest AdornerDecorator ancestor,
        /// then AdornerLayer.GetAdornerLayer. The old adorner is always disposed and cleared before
        /// any early return, so turning DisplayRangeAdorner off or losing the layer leaves no
        /// adorner.
        /// </summary>
        private void ManageRangeAdorner(AdornerDecorator decorator = null)
        {
            AdornerLayer adornerLayer = decorator?.AdornerLayer;

            if (adornerLayer == null)
                adornerLayer = this.FindParent<AdornerDecorator>()?.AdornerLayer ?? AdornerLayer.GetAdornerLayer(this);

            if (adornerLayer != null && _rangeAdorner != null)
            {
                adornerLayer.Remove(_rangeAdorner);
            }

            _rangeAdorner?.Dispose();
            _rangeAdorner = null;

            if(!DisplayRangeAdorner)
                return;

            if (adornerLayer == null || TextBox == null)
                return;

            // The adorner receives delegates rather than values, so it reads the current Minimum,
            // Maximum, validation error state and FormatString each time it uses them.
            _rangeAdorner = new DecimalRangeAdorner<TextBox>(TextBox, () => Minimum, () => Maximum, () => Validation.GetHasError(this), () => FormatString)
            {
                Opacity = 0.9
            };

            adornerLayer.Add(_rangeAdorner);
        }

        /// <summary>
        /// Supplies the control's own automation peer in place of the base one.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new DecimalUpDownAutomationPeer(this);
        }

        /// <summary>
        /// The flag makes repeated calls no-ops. Handler removal happens only on the disposing
        /// path, and the template parts are detached only if they were found.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _rangeAdorner?.Dispose();

                    Loaded -= OnLoadedHandler;
                    GotFocus -= OnGotFocusHandler;
                    LostFocus -= OnLostFocusHandler;
                    PreviewLostKeyboardFocus -= PreviewLostKeyboardFocusHandler;

                    if (RangeSpinner != null)
                    {
                        RangeSpinner.Spin -= OnRangeSpinnerSpin;
                    }

                    if (ValueSpinner != null)
                    {
                        ValueSpinner.LostFocus -= HandledValueSpinnerKeyboardFocusWithinHandler;
                    }
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Public entry of the dispose pattern; it runs the full cleanup and then suppresses
        /// finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
