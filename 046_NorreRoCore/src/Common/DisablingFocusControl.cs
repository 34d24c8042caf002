/*
 * Extends the focus tracking of RequiredFocusControl by disabling earlier controls as focus moves
 * forward. The base class holds indexed entries that yield a FocusRequiredEntryKey, whose Item is
 * the control, and a focus flag. When FocusedControlsEnablePolicy is Disable, UpdateFocusHandling
 * disables flagged entries before the current one; in All mode, preview keyboard-focus handlers
 * also disable earlier controls through DisableExtended. FocusedControlsEnableOffset keeps that
 * many of the nearest preceding controls enabled, and a control with validation errors is never
 * disabled. While disabling, a scope switches the policy to RetainCurrent so the focus events
 * raised on each control do not disable again.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using static System.Windows.Controls.Validation;

namespace NorreRo.Core.Common
{
    /// <summary>
    /// RetainCurrent leaves the enabled state of controls alone; Disable lets UpdateFocusHandling
    /// and the preview handlers disable earlier controls.
    /// </summary>
    public enum FocusedControlsEnablePolicy
    {
        RetainCurrent,
        Disable
    }

    /// <summary>
    /// FocusedOnly disables earlier entries whose focus flag is set; FocusedOnlyWithBinding also
    /// ANDs that flag with a bool read through DisablingBindingExpr on each control; All
    /// additionally hooks preview keyboard focus events so DisableExtended runs before focus moves.
    /// </summary>
    public enum FocusedControlsDisablingMode
    {
        FocusedOnly,
        FocusedOnlyWithBinding,
        All
    }

    public class DisablingFocusControl : RequiredFocusControl
    {
        #region Properties

        public static readonly DependencyProperty FocusedControlsEnablePolicyProperty = DependencyProperty.Register("FocusedControlsEnablePolicy",
                typeof(FocusedControlsEnablePolicy), typeof(RequiredFocusControl),
                new UIPropertyMetadata(FocusedControlsEnablePolicy.RetainCurrent));
        public FocusedControlsEnablePolicy FocusedControlsEnablePolicy
        {
            get => (FocusedControlsEnablePolicy)GetValue(FocusedControlsEnablePolicyProperty);
            set => SetValue(FocusedControlsEnablePolicyProperty, value);
        }

        public static readonly DependencyProperty FocusedControlsDisablingModeProperty = DependencyProperty.Register("FocusedControlsDisablingMode",
                typeof(FocusedControlsDisablingMode), typeof(RequiredFocusControl),
                new UIPropertyMetadata(FocusedControlsDisablingMode.FocusedOnly, FocusedControlsDisablingModeChanged));
        public FocusedControlsDisablingMode FocusedControlsDisablingMode
        {
            get => (FocusedControlsDisablingMode)GetValue(FocusedControlsDisablingModeProperty);
            set => SetValue(FocusedControlsDisablingModeProperty, value);
        }

        /// <summary>
        /// Must be zero or more; a negative value makes the change callback throw
        /// ArgumentOutOfRangeException out of the setter.
        /// </summary>
        public static readonly DependencyProperty FocusedControlsEnableOffsetProperty = DependencyProperty.Register("FocusedControlsEnableOffset",
                typeof(int), typeof(RequiredFocusControl), new PropertyMetadata(0, FocusedControlsEnableOffsetChanged));
        public int FocusedControlsEnableOffset
        {
            get => (int)GetValue(FocusedControlsEnableOffsetProperty);
            set => SetValue(FocusedControlsEnableOffsetProperty, value);
        }

        /// <summary>
        /// Property path evaluated against each earlier control in FocusedOnlyWithBinding mode;
        /// ignored when blank.
        /// </summary>
        public static readonly DependencyProperty DisablingBindingExprProperty = DependencyProperty.Register("DisablingBindingExpr",
                typeof(string), typeof(DisablingFocusControl), new PropertyMetadata());
        public string DisablingBindingExpr
        {
            get => (string)GetValue(DisablingBindingExprProperty);
            set => SetValue(DisablingBindingExprProperty, value);
        }
        #endregion

        #region Scopes
        /// <summary>
        /// Saves the current policy, forces RetainCurrent for its lifetime and restores the saved
        /// policy on Dispose, so it belongs in a using block around code that raises focus events.
        /// </summary>
        internal class CurrentEnabledRetainedScope : Scope, IDisposable
        {
            private readonly FocusedControlsEnablePolicy _initialPolicy;

            public CurrentEnabledRetainedScope(DisablingFocusControl controlHandle) : base (controlHandle)
            {
                _initialPolicy = ControlHandle.FocusedControlsEnablePolicy;
                ControlHandle.FocusedControlsEnablePolicy = FocusedControlsEnablePolicy.RetainCurrent;
            }

            public void Dispose()
            {
                ControlHandle.FocusedControlsEnablePolicy = _initialPolicy;
            }
        }

        /// <summary>
        /// Base for scopes that act on one DisablingFocusControl; a null control is rejected with
        /// ArgumentNullException.
        /// </summary>
        internal abstract class Scope
        {
            protected DisablingFocusControl ControlHandle { get; }

            protected Scope(DisablingFocusControl controlHandle)
            {
                if (controlHandle == null)
                {
                    throw new ArgumentNullException(nameof(controlHandle));
                }

                ControlHandle = controlHandle;
            }
        }
        #endregion

        #region Inner classes
        /// <summary>
        /// Throwaway binding target: a binding set on its Value property lets the result of
        /// DisablingBindingExpr be read for a given control without touching that control's own
        /// properties.
        /// </summary>
        private sealed class DisablingBindingValueResolver : DependencyObject
        {
            public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
                typeof(object), typeof(DisablingBindingValueResolver), new PropertyMetadata());
        }
        #endregion

        #region Static change handlers
        /// <summary>
        /// Any change of mode rebuilds the preview handlers on every registered control.
        /// </summary>
        private static void FocusedControlsDisablingModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as DisablingFocusControl;
            if (ctrl == null || e.NewValue == null)
            {
                return;
            }

            ctrl.ReinitializePreviewFocusHandling();
        }

        private static void FocusedControlsEnableOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrlValue = (int)e.NewValue;
            if (ctrlValue < 0)
            {
                throw new ArgumentOutOfRangeException("Offset should be greater or equal to 0");
            }
        }
        #endregion

        #region Overrides
        protected override void RemoveControlFocusHandlers(UIElement control)
        {
            RemovePreviewFocusHandling(control);
            base.RemoveControlFocusHandlers(control);
        }

        /// <summary>
        /// Removing before adding keeps each preview handler subscribed at most once per control
        /// when focus handling is reinitialized.
        /// </summary>
        protected override void ReinitializeControlFocusHandlers(FocusHandlingEvent handlingEvent, UIElement control)
        {
            RemovePreviewFocusHandling(control);
            TryAddPreviewFocusHandling(control, handlingEvent);
            base.ReinitializeControlFocusHandlers(handlingEvent, control);
        }

        protected override void RegisterFocusEventHandling(UIElement element)
        {
            TryAddPreviewFocusHandling(element, FocusHandlingOn);
            base.RegisterFocusEventHandling(element);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Unsubscribes both preview handlers from each registered control and subscribes again
        /// only in All mode, so switching away from All leaves no preview handlers behind.
        /// </summary>
        private void ReinitializePreviewFocusHandling()
        {
            var elements = FocusRequiredEntriesKeys.Select(x => x.Item);
            foreach (var element in elements)
            {
                RemovePreviewFocusHandling(element);
                if (FocusedControlsDisablingMode == FocusedControlsDisablingMode.All)
                {
                    AddPreviewFocusHandling(element, FocusHandlingOn);
                }
            }
        }

        private bool TryAddPreviewFocusHandling(UIElement element, FocusHandlingEvent handlingEvent)
        {
            if (FocusedControlsDisablingMode != FocusedControlsDisablingMode.All)
            {
                return false;
            }

            AddPreviewFocusHandling(element, handlingEvent);
            return true;
        }

        /// <summary>
        /// Only GotFocus and LostFocus map to a preview event; any other FocusHandlingEvent value
        /// adds nothing.
        /// </summary>
        private void AddPreviewFocusHandling(UIElement element, FocusHandlingEvent handlingEvent)
        {
            if (handlingEvent == FocusHandlingEvent.GotFocus)
            {
                element.PreviewGotKeyboardFocus += PreviewElementFocusChanged;
                return;
            }
            if (handlingEvent == FocusHandlingEvent.LostFocus)
            {
                element.PreviewLostKeyboardFocus += PreviewElementFocusChanged;
                return;
            }
        }

        private void RemovePreviewFocusHandling(UIElement element)
        {
            element.PreviewGotKeyboardFocus -= PreviewElementFocusChanged;
            element.PreviewLostKeyboardFocus -= PreviewElementFocusChanged;
        }

        /// <summary>
        /// Runs before keyboard focus changes on a registered control; a sender that is not a
        /// UIElement reaches DisableExtended as null and is ignored there.
        /// </summary>
        private void PreviewElementFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (FocusedControlsDisablingMode != FocusedControlsDisablingMode.All)
            {
                return;
            }
            DisableExtended(sender as UIElement);
        }

        /// <summary>
        /// Disabling happens before the base handling of the same focus change.
        /// </summary>
        protected override void UpdateFocusHandling(UIElement sender)
        {
            if (FocusedControlsEnablePolicy == FocusedControlsEnablePolicy.Disable)
            {
                DisableFocusedControls(sender);
            }
            base.UpdateFocusHandling(sender);
        }

        private void DisableFocusedControls(UIElement control)
        {
            // A control that is not found among the entries leaves everything unchanged.
            var itemIdx = FocusRequiredControlsEntries.IndexOfKey(GetFocusRequiredEntryKey(control));
            if (itemIdx == -1)
            {
                return;
            }

            DisableSelective(itemIdx);
        }

        /// <summary>
        /// Decides from the nearest earlier entry whose value is a bool, and goes ahead only when
        /// that value is false; for the first entry, or when no bool is found back to the start,
        /// the null result counts as true and disabling is skipped.
        /// </summary>
        private void DisableExtended(UIElement control)
        {
            if (FocusedControlsEnablePolicy != FocusedControlsEnablePolicy.Disable || control == null)
            {
                return;
            }

            var itemIdx = FocusRequiredControlsEntries.IndexOfKey(GetFocusRequiredEntryKey(control));
            var shouldSkipDisabling = GetPreviousFocusValue(itemIdx) ?? true;

            if (shouldSkipDisabling)
            {
                return;
            }

            // Inside this scope the policy reads RetainCurrent, so UpdateFocusHandling and
            // DisableSelective skip disabling if the raised focus events lead there; the previous
            // policy is restored on exit.
            using (CurrentEnabledRetainedFocusScope())
            {
                var counter = 0;
                // ToList takes a snapshot of the entries before itemIdx, so changes made by event
                // handlers during the loop do not affect the iteration.
                foreach (DictionaryEntry item in FocusRequiredControlsEntries.Cast<DictionaryEntry>().Take(itemIdx).ToList())
                {
                    if (!item.TryGetTypedEntryValues(out (FocusRequiredEntryKey, bool) itemId))
                    {
                        continue;
                    }

                    var itemCtrl = itemId.Item1.Item;

                    RaiseGotLostFocusEvents(itemCtrl);

                    // The counter counts only entries with typed values; each of them gets the
                    // focus events, but only those whose counter is below itemIdx minus the offset
                    // are disabled. Example: itemIdx 4 and offset 1 disable counters 0 to 2 and
                    // leave the entry just before the control enabled.
                    if (counter++ >= itemIdx - FocusedControlsEnableOffset)
                    {
                        continue;
                    }

                    TryDisableControl(itemCtrl);
                }
            }
        }

        /// <summary>
        /// Disables the earlier controls whose focus flag is set, leaving out the last
        /// FocusedControlsEnableOffset entries before controlIdx.
        /// </summary>
        private void DisableSelective(int controlIdx)
        {
            if (FocusedControlsEnablePolicy != FocusedControlsEnablePolicy.Disable)
            {
                return;
            }

            using (CurrentEnabledRetainedFocusScope())
            {
                // Example: controlIdx 5 and offset 2 take entries 0 to 2; when the offset is at
                // least controlIdx, the count is zero or negative and Take returns nothing.
                var items = FocusRequiredControlsEntries.Cast<DictionaryEntry>()
                    .Take(controlIdx - FocusedControlsEnableOffset).ToList();

                foreach (DictionaryEntry item in items)
                {
                    if (!item.TryGetTypedEntryValues(out (FocusRequiredEntryKey, bool) itemId))
                    {
                        continue;
                    }

                    var (itemKey, itemFocused) = itemId;
                    var itemCtrl = itemKey.Item;

                    if (FocusedControlsDisablingMode == FocusedControlsDisablingMode.FocusedOnlyWithBinding &&
                        !string.IsNullOrWhiteSpace(DisablingBindingExpr))
                    {
                        // A fresh binding per control, with that control as Source; only a bool
                        // result changes the flag, and any other result leaves the stored flag as
                        // it is.
                        var disablingBindingEvaluator = new Binding(DisablingBindingExpr) { Source = itemCtrl };
                        var valueResolver = new DisablingBindingValueResolver();
                        BindingOperations.SetBinding(valueResolver,
                            DisablingBindingValueResolver.ValueProperty, disablingBindingEvaluator);
                        var ocBindingValue = valueResolver.GetValue(DisablingBindingValueResolver.ValueProperty);
                        if (ocBindingValue is bool value)
                        {
                            itemFocused &= value;
                        }
                    }

                    if (!itemFocused)
                    {
                        continue;
                    }

                    // Events are raised before disabling because RaiseGotLostFocusEvents skips
                    // controls that are already disabled.
                    RaiseGotLostFocusEvents(itemCtrl);
                    TryDisableControl(itemCtrl);
                }
            }
        }

        /// <summary>
        /// Leaves a control enabled when Validation.HasError is true, so an invalid entry stays
        /// editable; returns whether the control was disabled.
        /// </summary>
        private static bool TryDisableControl(UIElement ctrl)
        {
            if ((bool)ctrl.GetValue(HasErrorProperty))
            {
                return false;
            }

            ctrl.IsEnabled = false;
            return true;
        }

        /// <summary>
        /// Walks backwards from the entry before controlIdx and returns the first value that is a
        /// bool, or null once index 0 is reached. Example: if index 2 holds a non-bool and index 1
        /// holds false, GetPreviousFocusValue(3) returns false.
        /// </summary>
        private bool? GetPreviousFocusValue(int controlIdx)
        {
            if (controlIdx == 0)
            {
                return null;
            }

            var previousIdx = controlIdx - 1;
            var previousFocusValue = FocusRequiredControlsEntries[previousIdx];
            return (previousFocusValue as bool?) ?? GetPreviousFocusValue(previousIdx);
        }

        /// <summary>
        /// Raises a GotFocus and then a LostFocus routed event on an enabled control without moving
        /// keyboard focus; disabled controls get neither.
        /// </summary>
        private static void RaiseGotLostFocusEvents(UIElement control)
        {
            if (!control.IsEnabled)
            {
                return;
            }
            control.RaiseEvent(new RoutedEventArgs(GotFocusEvent, control));
            control.RaiseEvent(new RoutedEventArgs(LostFocusEvent, control));
        }

        private IDisposable CurrentEnabledRetainedFocusScope()
        {
            return new CurrentEnabledRetainedScope(this);
        }
        #endregion
    }
}
