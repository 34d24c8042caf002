/*
 * Reports which test load the user is editing. Once loaded, the control finds descendants marked
 * with the UpdateOnFocus attached property. It then runs the command attached to itself, passing
 * the focused reading's TestLoad, or null when focus leaves. The tree walk is queued on the
 * dispatcher at ContextIdle priority, so it runs after higher-priority loading work. Nested
 * UpdateOnFocusControl instances are skipped, leaving their subtrees to their own instance.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ISFS.WPF.Core;
using NorreRo.Core.Common;
using NorreRo.Dkd.ViewModels;
using NorreRo.Dkd.ViewModels.Tests;

namespace NorreRo.Dkd.Common
{
    public class UpdateOnFocusControl : RequiredFocusControl
    {
        /// <summary>
        /// Static, so the tree walks of all instances run one at a time under a single lock.
        /// </summary>
        static readonly Object LockObject = new Object();

        public UpdateOnFocusControl()
            : base()
        {
            Loaded += (sender, e) =>
            {
                Dispatcher.BeginInvoke(
                    new Action(OnLayoutUpdated),
                    DispatcherPriority.ContextIdle);
            };
        }

        public static bool GetUpdateOnFocus(DependencyObject obj)
        {
            return (bool) obj.GetValue(UpdateOnFocusProperty);
        }

        public static void SetUpdateOnFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(UpdateOnFocusProperty, value);
        }

        /// <summary>
        /// Reads the same UpdateOnFocus property as GetUpdateOnFocus.
        /// </summary>
        public static bool GetUpdatesOnFocus(DependencyObject obj)
        {
            return (bool) obj.GetValue(UpdateOnFocusProperty);
        }

        /// <summary>
        /// Defaults to false, so only elements explicitly set to true get focus handlers.
        /// </summary>
        public static readonly DependencyProperty UpdateOnFocusProperty =
            DependencyProperty.RegisterAttached("UpdateOnFocus", typeof (bool), typeof (UpdateOnFocusControl),
                                                new UIPropertyMetadata(false));

        public static DelegateCommand<double?> GetUpdateOnFocusCommand(DependencyObject obj)
        {
            return (DelegateCommand<double?>) obj.GetValue(UpdateOnFocusCommandProperty);
        }

        /// <summary>
        /// Takes a DelegateCommand&lt;double?&gt;, matching the property and getter.
        /// </summary>
        public static void SetUpdateOnFocusCommand(DependencyObject obj, DelegateCommand<double?> value)
        {
            obj.SetValue(UpdateOnFocusCommandProperty, value);
        }

        /// <summary>
        /// Read from the UpdateOnFocusControl itself, not from the focused element; when it is
        /// null, focus changes do nothing.
        /// </summary>
        public static readonly DependencyProperty UpdateOnFocusCommandProperty =
            DependencyProperty.RegisterAttached("UpdateOnFocusCommand", typeof (DelegateCommand<double?>),
                                                typeof (UpdateOnFocusControl), new UIPropertyMetadata(null));

        private void OnLayoutUpdated()
        {
            lock (LockObject)
            {
                foreach (var item in GetRequiredControls(this))
                {
                    if (item is UIElement)
                    {
                        RegisterUpdateOnFocusControl(item as UIElement);
                    }
                }
            }
        }

        private void RegisterUpdateOnFocusControl(UIElement item)
        {
            if (item == null)
            {
                return;
            }
            item.GotFocus += ElementOnGotFocus;
            item.LostFocus += ElementOnLostFocus;
        }

        void ElementOnGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            var frameworkElement = sender as FrameworkElement;
            // Only elements whose DataContext is a ReadingItem report a load. Other marked
            // elements report nothing on focus, but still send null when they lose it.
            var item = frameworkElement?.DataContext as ErrorOfIndicationTestViewModel.ReadingItem;
            if (item != null)
            {
                CallUpdateCommand(item.TestLoad);
            }
        }

        void ElementOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            CallUpdateCommand(null);
        }

        private void CallUpdateCommand(double? value)
        {
            var command = GetUpdateOnFocusCommand(this);
            command?.Execute(value);
        }

        /// <summary>
        /// Depth-first, with each parent ahead of its descendants, and the root itself checked too.
        /// A child that is an UpdateOnFocusControl is neither included nor entered, and children
        /// that are not UIElements are skipped.
        /// </summary>
        private static IEnumerable<DependencyObject> GetRequiredControls(DependencyObject parent)
        {
            var results = new List<DependencyObject>();
            var count = VisualTreeHelper.GetChildrenCount(parent);

            if (GetUpdatesOnFocus(parent))
            {
                results.Add(parent);
            }

            for (var i = 0; i < count; i++)
            {
                var item = VisualTreeHelper.GetChild(parent, i) as UIElement;
                if (item != null && !(item is UpdateOnFocusControl))
                {
                    results.AddRange(GetRequiredControls(item));
                }
            }
            return results;
        }
    }
}
