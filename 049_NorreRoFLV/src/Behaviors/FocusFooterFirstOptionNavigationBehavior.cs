/*
 * Sends focus on to a footer's first option. When focus leaves the element and lands on one whose
 * DataContext is a FooterViewModel, the behavior focuses the child with the lowest TabIndex among
 * the Children of the Panel that GetParent returns for the newly focused element. OnAttached
 * subscribes only if AssociatedCollection is null or its last item is the element's DataContext,
 * compared by reference. Changing the collection detaches and reattaches so that condition is
 * checked again. The refocus is posted at ApplicationIdle so it runs after WPF finishes the
 * current focus change.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Threading;
using NorreRo.Core.Common;
using NorreRo.FLV.ViewModels;

namespace NorreRo.FLV.Behaviors
{
    public class FocusFooterFirstOptionNavigationBehavior
        : Behavior<DependencyObject>
    {
        public static readonly DependencyProperty AssociatedCollectionProperty = DependencyProperty.Register(
            "AssociatedCollection", typeof(IEnumerable), typeof(FocusFooterFirstOptionNavigationBehavior), new PropertyMetadata(default(IEnumerable), AssociatedCollectionChanged));

        private static void AssociatedCollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var b = d as FocusFooterFirstOptionNavigationBehavior;
            // Detaching first removes any existing subscription, so reattaching never adds the
            // handler twice.
            b.OnDetaching();
            b.OnAttached();
        }

        public IEnumerable AssociatedCollection
        {
            get => (IEnumerable)this.GetValue(AssociatedCollectionProperty);
            set => this.SetValue(AssociatedCollectionProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            if (this.AssociatedObject is not FrameworkElement associatedElement)
            {
                return;
            }

            var items = AssociatedCollection?.OfType<object>();
            if (items != null && items.LastOrDefault() != associatedElement.DataContext)
            {
                return;
            }

            associatedElement.LostKeyboardFocus += this.FocusFooterFirstOptionNavigation;
        }

        private void FocusFooterFirstOptionNavigation(object sender, KeyboardFocusChangedEventArgs e)
        {
            if ((e.NewFocus as FrameworkElement)?.DataContext is not FooterViewModel)
                return;
            
            // Children that are not Controls sort as int.MaxValue, the same as the WPF default
            // TabIndex. OrderBy is stable, so ties keep their order in the panel.
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
                    {
                        (Keyboard.FocusedElement as UIElement)
                            ?.GetParent<Panel>()
                            ?.Children
                            .Cast<UIElement>()
                            .OrderBy(x => (x as Control)?.TabIndex ?? int.MaxValue)
                            .FirstOrDefault()?.Focus();
                    }
                ), DispatcherPriority.ApplicationIdle);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            if (this.AssociatedObject is not FrameworkElement fe)
                return;

            fe.LostKeyboardFocus -= this.FocusFooterFirstOptionNavigation;
        }
    }
}
