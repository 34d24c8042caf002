/*
 * A behavior that copies Source into Target each time the attached element loses focus. Target
 * binds two-way by default, so the copied value flows back to whatever Target is bound to. The
 * handler is attached in OnAttached and removed in OnDetaching, so detaching stops the copying.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace NorreRo.Core.Common
{
    public class SetValueOnLostFocusBehavior : Behavior<UIElement>
    {
        /// <summary>
        /// Source Property
        /// </summary> 
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(object), typeof(SetValueOnLostFocusBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Source gets or sets
        /// </summary> 
        public object Source
        {
            get => GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>
        /// Target Property
        /// </summary> 
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(object), typeof(SetValueOnLostFocusBehavior),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.Journal));

        /// <summary>
        /// Target Property gets or sets
        /// /// </summary>
        public object Target
        {
            get => GetValue(TargetProperty);
            set => SetValue(TargetProperty, value);
        }

        protected override void OnAttached()
        {
            AssociatedObject.LostFocus += AssociatedObjectOnLostFocus;
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.LostFocus -= AssociatedObjectOnLostFocus;
            base.OnDetaching();
        }

        private void AssociatedObjectOnLostFocus(object sender, RoutedEventArgs e)
        {
            // Source is read at the moment focus leaves, so a binding on Source supplies its
            // current value. LostFocus bubbles, so a child element losing focus also triggers the
            // copy.
            Target = Source;
        }
    }
}
