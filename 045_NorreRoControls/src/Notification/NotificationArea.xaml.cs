/*
 * Shows a set of notifications and keeps a bell toggle in step with them. Callers bind a sequence
 * of Notification items to Source. Each time Source gets a new value, OnNotificationsChanged wraps
 * it in a collection view that is sorted and grouped by Severity, publishes that view through the
 * read-only SourceView, and compares the new sequence with the old one to decide whether the
 * toggle named BellButton should be checked. The label and template properties have no callbacks;
 * they only hold values for the control's markup to bind to.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.Certificates.DDD.Core;

namespace NorreRo.Controls.Notification
{
    public class NotificationArea : UserControl
    {
        /// <summary>
        /// Registered with no metadata, so the default is null and setting it runs no code in this
        /// class.
        /// </summary>
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
            "Label", 
            typeof (string), 
            typeof (NotificationArea));


        public string Label
        {
            get { return (string) GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value);}
        }


        public static readonly DependencyProperty LabelTemplateProperty = DependencyProperty.Register(
            "LabelTemplate",
            typeof (DataTemplate),
            typeof (NotificationArea));

        public DataTemplate LabelTemplate
        {
            get { return (DataTemplate) GetValue(LabelTemplateProperty); }
            set { SetValue(LabelTemplateProperty, value);}
        }

        /// <summary>
        /// The Info, Warn and Error label and template pairs follow the same pattern as Label, with
        /// null defaults and no change callbacks.
        /// </summary>
        public static readonly DependencyProperty InfoLabelProperty = DependencyProperty.Register(
            "InfoLabel",
            typeof (string),
            typeof (NotificationArea));

        public string InfoLabel
        {
            get { return (string) GetValue(InfoLabelProperty); }
            set { SetValue(InfoLabelProperty, value);}
        }

        public static readonly DependencyProperty InfoLabelTemplateProperty = DependencyProperty.Register(
            "InfoLabelTemplate",
            typeof (DataTemplate),
            typeof (NotificationArea));

        public DataTemplate InfoLabelTemplate
        {
            get { return (DataTemplate) GetValue(InfoLabelTemplateProperty); }
            set { SetValue(InfoLabelTemplateProperty, value);}
        }

        public static readonly DependencyProperty WarnLabelProperty = DependencyProperty.Register(
            "WarnLabel",
            typeof (string),
            typeof (NotificationArea));

        public string WarnLabel
        {
            get { return (string) GetValue(WarnLabelProperty); }
            set { SetValue(WarnLabelProperty, value);}
        }

        public static readonly DependencyProperty WarnLabelTemplateProperty = DependencyProperty.Register(
            "WarnLabelTemplate",
            typeof (DataTemplate),
            typeof (NotificationArea));

        public DataTemplate WarnLabelTemplate
        {
            get { return (DataTemplate) GetValue(WarnLabelTemplateProperty); }
            set { SetValue(WarnLabelTemplateProperty, value);}
        }

        public static readonly DependencyProperty ErrorLabelProperty = DependencyProperty.Register(
            "ErrorLabel",
            typeof (string),
            typeof (NotificationArea));

        public string ErrorLabel
        {
            get { return (string) GetValue(ErrorLabelProperty); }
            set { SetValue(ErrorLabelProperty, value);}
        }

        public static readonly DependencyProperty ErrorLabelTemplateProperty = DependencyProperty.Register(
            "ErrorLabelTemplate",
            typeof (DataTemplate),
            typeof (NotificationArea));

        public DataTemplate ErrorLabelTemplate
        {
            get { return (DataTemplate) GetValue(ErrorLabelTemplateProperty); }
            set { SetValue(ErrorLabelTemplateProperty, value);}
        }

        /// <summary>
        /// The default is an empty sequence rather than null, so the first real assignment arrives
        /// in the callback with a non-null, zero-count old value. Only a new value for the property
        /// runs the callback; adding or removing items inside a collection already assigned does
        /// not.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            "Source",
            typeof (IEnumerable<PRIRONOR.WPF.MVVM.Notification>),
            typeof (NotificationArea),
            new UIPropertyMetadata(Enumerable.Empty<PRIRONOR.WPF.MVVM.Notification>(), OnNotificationsChanged));

        public IEnumerable<PRIRONOR.WPF.MVVM.Notification> Source
        {
            get { return (IEnumerable<PRIRONOR.WPF.MVVM.Notification>) GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value);}
        }

        /// <summary>
        /// Read-only registration means only this class, through the protected setter, can assign
        /// the view; bindings can read it but not push into it.
        /// </summary>
        public static readonly DependencyPropertyKey SourceViewProperty = DependencyProperty.RegisterReadOnly(
            "SourceView",
            typeof (ICollectionView),
            typeof (NotificationArea),
            new PropertyMetadata());

        public ICollectionView SourceView
        {
            get { return (ICollectionView) GetValue(SourceViewProperty.DependencyProperty); }
            protected set { SetValue(SourceViewProperty, value); }
        }

        /// <summary>
        /// Template for a single notification item, stored for the markup to use.
        /// </summary>
        public static readonly DependencyProperty NotificationTemplateProperty = DependencyProperty.Register(
            "NotificationTemplate",
            typeof (DataTemplate),
            typeof (NotificationArea));

        public DataTemplate NotificationTemplate
        {
            get { return (DataTemplate) GetValue(NotificationTemplateProperty); }
            set { SetValue(NotificationTemplateProperty, value);}
        }
        private static void OnNotificationsChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var naCtrl = o as NotificationArea;
            if (null != naCtrl)
            {
                // A new CollectionViewSource is built on every change, so SourceView is replaced
                // by a fresh view object and does not mutate the previous one.
                var view = new CollectionViewSource();
                // The ascending sort on Severity is added before the grouping so that the groups
                // appear in Severity order. Both look up the property path Severity on each item.
                view.SortDescriptions.Add(new SortDescription("Severity", ListSortDirection.Ascending));
                view.GroupDescriptions.Add(new PropertyGroupDescription("Severity"));
                view.Source = e.NewValue;
                // Publishing the view here is what lets the markup show the grouped list; without
                // this step the displayed items would not follow Source.
                naCtrl.SourceView = view.View;
                // FindName searches this control's name scope, so nothing is toggled if the markup
                // has no ToggleButton called BellButton.
                var repeatButton = naCtrl.FindName("BellButton") as System.Windows.Controls.Primitives.ToggleButton;
                if (repeatButton != null)
                {
                    var newValueEnum = e.NewValue as IEnumerable<PRIRONOR.WPF.MVVM.Notification>;
                    var oldValueEnum = e.OldValue as IEnumerable<PRIRONOR.WPF.MVVM.Notification>;

                    // Count enumerates each sequence. The hash comparison below enumerates them
                    // again, so a lazily computed Source is evaluated more than once.
                    var newValueCount = newValueEnum != null ? newValueEnum.Count() : 0;
                    var oldValueCount = oldValueEnum != null ? oldValueEnum.Count() : 0;

                    // Decides the bell state as a nullable bool. If both values are null, or the
                    // new value is null, the result is false. If only the old value is null, the
                    // result is true when the new value has items, and otherwise the current state
                    // is kept. If the counts differ, the result is whether the new value has
                    // items: for example old 2 and new 3 gives true, and old 3 and new 0 gives
                    // false. If the counts are equal and non-zero, the result is true when the
                    // combined item hashes differ, and otherwise the current state is kept. If
                    // both are empty, the state is unchanged.
                    var result = newValueEnum == null && oldValueEnum == null
                                     ? false
                                     : newValueEnum != null && oldValueEnum == null
                                           ? newValueCount > 0
                                                 ? true
                                                 : repeatButton.IsChecked
                                           : newValueEnum == null && oldValueEnum != null
                                                 ? false
                                                 : newValueEnum != null && oldValueEnum != null
                                                       ? newValueCount != oldValueCount
                                                             ? newValueCount > 0
                                                             : newValueCount == oldValueCount && newValueCount > 0
                                                                   ? HashCodeHelper.CombineHashCodes(newValueEnum.Select(n => n.GetHashCode())) !=
                                                                     HashCodeHelper.CombineHashCodes(oldValueEnum.Select(n => n.GetHashCode()))
                                                                         ? true
                                                                         : repeatButton.IsChecked
                                                                   : repeatButton.IsChecked
                                                       : repeatButton.IsChecked;

                    // Assigning IsChecked directly overrides whatever the user last toggled, so a
                    // new or changed set of notifications checks the bell again.
                    repeatButton.IsChecked = result;
                }
            }

        }
    }
}
