/*
 * Attached properties that extend a WPF DataGrid. DataContextForColumns copies its value into the
 * DataContext of each current column and of each column header that is a FrameworkElement; the
 * static constructor makes this possible by adding DataContext to DataGridColumn.
 * AutoScrollIntoView subscribes a SelectionChanged handler that scrolls the selection into view.
 * ScrollToTop is read by that handler and makes it scroll to the first row when nothing is
 * selected, so it has no effect unless AutoScrollIntoView is true.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.Core.Common
{
    public class DataGridExtensions
    {
        #region DataContextForColumnsProperty (click to collapse)

        public static readonly DependencyProperty DataContextForColumnsProperty =
            DependencyProperty.RegisterAttached("DataContextForColumns", typeof(object),
                                                typeof(DataGridExtensions),
                                                new UIPropertyMetadata
                                                    (OnDataContextChanged));

        static DataGridExtensions()
        {
            // DataGridColumn is not a FrameworkElement and has no DataContext of its own; AddOwner
            // gives columns the property so bindings on them can resolve against it.
            FrameworkElement.DataContextProperty.AddOwner(typeof(DataGridColumn));
        }

        public static object GetDataContextForColumns(DependencyObject obj)
        {
            return obj.GetValue(DataContextForColumnsProperty);
        }

        public static void SetDataContextForColumns(DependencyObject obj,
                                                    object value)
        {
            obj.SetValue(DataContextForColumnsProperty, value);
        }

        /// <summary>
        /// Runs once per value change and only touches the columns present at that moment, so
        /// columns added later get no copied DataContext. Targets that are not a DataGrid are
        /// ignored.
        /// </summary>
        private static void OnDataContextChanged(DependencyObject d,
                                                DependencyPropertyChangedEventArgs e)
        {
            var datagrid = d as DataGrid;
            if (datagrid == null)
            {
                return;
            }

            foreach (DataGridColumn column in datagrid.Columns)
            {
                column.SetValue(FrameworkElement.DataContextProperty, e.NewValue);
                var headerElement = column.Header as FrameworkElement;
                if (headerElement != null)
                {
                    headerElement.SetValue(FrameworkElement.DataContextProperty, e.NewValue);
                }
            }
        }
        #endregion

        #region AutoScrollIntoViewProperty

        public static readonly DependencyProperty AutoScrollIntoViewProperty =
           DependencyProperty.RegisterAttached("AutoScrollIntoView", typeof(bool),
                                               typeof(DataGridExtensions),
                                               new UIPropertyMetadata(false, OnAutoScrollIntoViewWhenSelectionChanged));

        public static bool GetAutoScrollIntoView(DataGrid dataGrid)
        {
            return (bool)dataGrid.GetValue(AutoScrollIntoViewProperty);
        }

        public static void SetAutoScrollIntoView(DataGrid dataGrid, bool value)
        {
            dataGrid.SetValue(AutoScrollIntoViewProperty, value);
        }

        /// <summary>
        /// Property callbacks fire only when the value actually changes, so setting true twice does
        /// not subscribe the handler twice; setting false removes it.
        /// </summary>
        private static void OnAutoScrollIntoViewWhenSelectionChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            var dataGrid = depObj as DataGrid;
            if (dataGrid == null)
            {
                return;
            }
            if (!(e.NewValue is bool))
            {
                return;
            }
            if ((bool)e.NewValue)
            {
                dataGrid.SelectionChanged += OnDataGridSelectionChanged;
            }
            else
            {
                dataGrid.SelectionChanged -= OnDataGridSelectionChanged;
            }
        }

        private static void OnDataGridSelectionChanged(object sender, RoutedEventArgs e)
        {
            // SelectionChanged bubbles, so a selection change in a ComboBox or other selector
            // inside a cell also reaches this handler; comparing sender with OriginalSource keeps
            // only the grid's own changes.
            if (sender != e.OriginalSource)
            {
                return;
            }
            var item = e.OriginalSource as DataGrid;
            if (item != null)
            {
                // Any exception thrown while scrolling or updating layout is swallowed, and the
                // grid is left as it is.
                try
                {
                    if (item.SelectedItem != null)
                    {
                        item.ScrollIntoView(item.SelectedItem);
                        // Forces a layout pass so the scroll takes effect before the handler
                        // returns.
                        item.UpdateLayout();
                    }
                    else if (GetScrollToTop(item) && item.Items.Count > 0)
                    {
                        item.ScrollIntoView(item.Items[0]);
                        item.UpdateLayout();
                    }
                }
                catch
                {
                }
            }
        }
        #endregion

        #region ScrollToTopProperty
        public static readonly DependencyProperty ScrollToTopProperty =
           DependencyProperty.RegisterAttached("ScrollToTop", typeof(bool),
                                               typeof(DataGridExtensions),
                                               new UIPropertyMetadata(false));
        public static bool GetScrollToTop(DataGrid dataGrid)
        {
            return (bool)dataGrid.GetValue(ScrollToTopProperty);
        }

        public static void SetScrollToTop(DataGrid dataGrid, bool value)
        {
            dataGrid.SetValue(ScrollToTopProperty, value);
        }
        #endregion
    }
}
