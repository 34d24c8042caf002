/*
 * Trigger action that runs a reading audit's AuditCommand when focus leaves an element. A
 * FocusManager.LostFocus event is ignored while keyboard focus is still within the focus group
 * element, or within the source when no group is set. When Tab is held without Shift and the
 * source has a required tracking index, a WithNavigationNotRequired option is added to the options
 * before the command runs. Otherwise Options is passed as it is, even when null.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using NorreRo.Core.Models.DataIntegrity.AuditRules;
using NorreRo.Core.Models.DataIntegrity.Options;

namespace NorreRo.Core.Common.TriggerActions
{
    public sealed class LostFocusAuditAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty AuditProperty =
            DependencyProperty.Register("Audit", typeof(IReadingAudit), typeof(LostFocusAuditAction), new PropertyMetadata(null));

        public static readonly DependencyProperty OptionsProperty =
            DependencyProperty.Register("Options", typeof(AuditOptions), typeof(LostFocusAuditAction), new PropertyMetadata(null));

        public static readonly DependencyProperty FocusGroupElementProperty =
            DependencyProperty.Register("FocusGroupElement", typeof(UIElement), typeof(LostFocusAuditAction), new PropertyMetadata(null));

        public IReadingAudit Audit
        {
            get => (IReadingAudit)GetValue(AuditProperty);
            set => SetValue(AuditProperty, value);
        }

        public AuditOptions Options
        {
            get => (AuditOptions)GetValue(OptionsProperty);
            set => SetValue(OptionsProperty, value);
        }

        public UIElement FocusGroupElement
        {
            get => (UIElement)GetValue(FocusGroupElementProperty);
            set => SetValue(FocusGroupElementProperty, value);
        }

        protected override void Invoke(object parameter)
        {
            // Reads the live keyboard state at invoke time. Shift+Tab and any focus loss without
            // Tab both count as not tabbing forward.
            bool IsTabbingForward()
            {
                return Keyboard.IsKeyDown(Key.Tab) && !Keyboard.PrimaryDevice.Modifiers.HasFlag(ModifierKeys.Shift);
            }

            // Only a routed event whose source is a DependencyObject can count as required. Any
            // other parameter yields false.
            bool IsRequired()
            {
                return parameter is RoutedEventArgs args && args.Source is DependencyObject sourceElement
                && TrackingNavigationBehavior.GetRequiredTrackingIndex(sourceElement) != null;
            }

            // Focus that moved inside the same group is not a real departure, so no audit runs.
            if (TriggerEventHandled(parameter as RoutedEventArgs, FocusGroupElement)) return;

            if (IsTabbingForward() && IsRequired())
            {
                var options = new IAuditOption[] {new WithNavigationNotRequired()};
                var auditOptions = Options;
                // With no bound Options, a new AuditOptions holds only the navigation option.
                // Otherwise the option is appended to the bound Options object.
                if (auditOptions == null)
                {
                    auditOptions = new AuditOptions(options);
                }
                else
                {
                    auditOptions.Append(options);
                }
                // The null-conditional calls make a missing Audit or AuditCommand a silent no-op.
                Audit?.AuditCommand?.Execute(auditOptions);
            }
            else
            {
                Audit?.AuditCommand?.Execute(Options);
            }
        }

        /// <summary>
        /// Only LostFocus events are checked. Any other routed event, or a non-routed parameter, is
        /// never treated as handled.
        /// </summary>
        private static bool TriggerEventHandled(RoutedEventArgs args, UIElement focusGroupElement)
        {
            if (args != null && args.RoutedEvent == FocusManager.LostFocusEvent && GotFocus(focusGroupElement, args.Source as UIElement))
                return true;

            return false;
        }

        internal static bool GotFocus(UIElement focusGroupElement, UIElement sourceElement)
        {
            // The group element takes precedence and the source is the fallback. With neither
            // present there is nothing to keep focus, so the event is not ignored.
            var element = focusGroupElement ?? sourceElement;
            if (element == null) return false;

            return element.IsKeyboardFocusWithin;
        }
    }
}
