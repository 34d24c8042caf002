/*
 * A behavior that copies Source into Target each time the attached element gets focus. Target
 * binds two-way by default, so the copied value flows back to whatever Target is bound to. The
 * handler is attached in OnAttached and removed in OnDetaching, so detaching stops the copying.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace NorreRo.Core.Common
{
    public class SetValueOnGotFocusBehavior : Behavior<UIElement>
    {
        /// <summary>
        /// Source Property
        /// </summary> 
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(object), typeof(SetValueOnGotFocusBehavior), new PropertyMetadata(null));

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
            DependencyProperty.Register("Target", typeof(object), typeof(SetValueOnGotFocusBehavior),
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
            AssociatedObject.GotFocus += AssociatedObjectOnGotFocus;
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.GotFocus -= AssociatedObjectOnGotFocus;
            base.OnDetaching();
        }

        private void AssociatedObjectOnGotFocus(object sender, RoutedEventArgs e)
        {
            // Source is read at the moment of focus, so a binding on Source supplies its current
            // value. GotFocus bubbles, so focus landing on a child element also triggers the copy.
            Target = Source;
        }
    }
}
