/*
 * A Grid that, once initialized, inserts a padding row between the declared rows and, optionally,
 * before the first and after the last. It does the same with padding columns. Each padding row's
 * Height is bound to RowPadding and each padding column's Width to ColumnPadding, so changing
 * either later resizes every gap. After the insertions, each child's row, column and spans are
 * remapped from declared indexes to the interleaved ones. The rebuild runs once, on Initialized,
 * so IncludeOuterPadding must be set before then, and definitions or children added afterwards are
 * not remapped.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace NorreRo.Core.Common
{
    public class PaddedGrid : Grid
    {
        private static readonly DependencyProperty RowPaddingProperty =
            DependencyProperty.Register("RowPadding",
                                       typeof(double),
                                       typeof(PaddedGrid),
                                       new UIPropertyMetadata(0.0d, OnRowPaddingChanged));

        private static void OnRowPaddingChanged(
            DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var grid = dependencyObject as PaddedGrid;
            // The bindings already carry the new padding into the padding definitions;
            // UpdateLayout forces the layout pass to run now.
            grid.UpdateLayout();
        }

        public double RowPadding
        {
            get { return (double)GetValue(RowPaddingProperty); }
            set { SetValue(RowPaddingProperty, value); }
        }

        private static readonly DependencyProperty ColumnPaddingProperty =
            DependencyProperty.Register("ColumnPadding",
                                       typeof(double),
                                       typeof(PaddedGrid),
                                       new UIPropertyMetadata(0.0d, OnColumnPaddingChanged));

        private static void OnColumnPaddingChanged(
            DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var grid = dependencyObject as PaddedGrid;
            grid.UpdateLayout();
        }

        public double ColumnPadding
        {
            get { return (double)GetValue(ColumnPaddingProperty); }
            set { SetValue(ColumnPaddingProperty, value); }
        }

        /// <summary>
        /// True, as the constructor sets it, pads before the first and after the last row and
        /// column. False pads only between them.
        /// </summary>
        public bool IncludeOuterPadding { get; set; }

        public PaddedGrid()
        {
            Initialized += OnInitialized;
            IncludeOuterPadding = true;
        }

        private void BindHeight(RowDefinition def)
        {
            // Finds Height as a dependency property by name, so it can be the target of a binding
            // to RowPadding.
            var property = GetProperty(def, "Height");
            Binding binding = new Binding { Source = this, Path = new PropertyPath("RowPadding") };
            BindingOperations.SetBinding(def, property, binding);
        }

        private void BindWidth(ColumnDefinition def)
        {
            var property = GetProperty(def, "Width");
            Binding binding = new Binding { Source = this, Path = new PropertyPath("ColumnPadding") };
            BindingOperations.SetBinding(def, property, binding);
        }

        private void OnInitialized(object sender, System.EventArgs eventArgs)
        {
            // pad is 0 with outer padding and 1 without. It serves both as the first loop index
            // and as the offset used for inserting and remapping.
            int pad = IncludeOuterPadding ? 0 : 1;

            // A grid with no declared rows behaves as one star row; declare it so it can be padded.
            if (RowDefinitions.Count == 0)
                RowDefinitions.Add(new RowDefinition());
            int count = RowDefinitions.Count;
            // Example with declared rows R0 and R1. With pad 0, i runs 0 to 2 and inserts at 0, 2
            // and 4, giving P R0 P R1 P. With pad 1, only i=1 runs and inserts at 1, giving R0 P
            // R1.
            for (int i = pad; i <= count - pad; i++)
            {
                var def = new RowDefinition();
                BindHeight(def);
                RowDefinitions.Insert(i * 2 - pad, def);
            }

            if (ColumnDefinitions.Count == 0)
                ColumnDefinitions.Add(new ColumnDefinition());
            count = ColumnDefinitions.Count;
            for (int i = pad; i <= count - pad; i++)
            {
                var def = new ColumnDefinition();
                BindWidth(def);
                ColumnDefinitions.Insert(i * 2 - pad, def);
            }

            // Children are read through the visual tree, and anything that is not a UIElement is
            // skipped.
            count = VisualTreeHelper.GetChildrenCount(this);
            for (int i = 0; i < count; i++)
            {
                var obj = VisualTreeHelper.GetChild(this, i) as UIElement;
                if (obj != null)
                {
                    int rowIndex = GetRow(obj);
                    int colIndex = GetColumn(obj);
                    int rowSpan = GetRowSpan(obj);
                    int colSpan = GetColumnSpan(obj);

                    // Example: a child at row 0 with span 2 becomes row 1 with span 3 when pad is
                    // 0, covering R0 P R1 at indexes 1 to 3. When pad is 1 it becomes row 0 with
                    // span 3, covering indexes 0 to 2.
                    int row = rowIndex * 2 + (1 - pad);
                    int column = colIndex * 2 + (1 - pad);
                    int rSpan = rowSpan * 2 - 1;
                    int cSpan = colSpan * 2 - 1;

                    SetRow(obj, row);
                    SetColumn(obj, column);
                    SetRowSpan(obj, rSpan);
                    SetColumnSpan(obj, cSpan);
                }
            }
        }

        /// <summary>
        /// Returns the DependencyProperty behind the named CLR property, or null when the object
        /// has none with that name.
        /// </summary>
        protected static DependencyProperty GetProperty(DependencyObject dependencyObject, string property)
        {
            return TypeDescriptor.GetProperties(dependencyObject)
                .Cast<PropertyDescriptor>()
                .Select(propertyDescriptor => DependencyPropertyDescriptor.FromProperty(propertyDescriptor))
                .Where(dpd => dpd != null && dpd.Name == property)
                .Select(dpd => dpd.DependencyProperty)
                .FirstOrDefault();
        }
    }
}
