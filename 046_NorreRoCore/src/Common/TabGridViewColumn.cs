/*
 * Extends HideableGridViewColumn with an integer ColumnIndex dependency property that XAML or
 * bindings can set.
 */
using System.Windows;

namespace NorreRo.Core.Common
{
    public class TabGridViewColumn : HideableGridViewColumn
    {
        /// <summary>
        /// Plain metadata gives the default int value, so a column whose index was never set
        /// reports zero.
        /// </summary>
        public static readonly DependencyProperty ColumnIndexProperty = DependencyProperty.Register(nameof(ColumnIndex), typeof(int), typeof(TabGridViewColumn), new FrameworkPropertyMetadata());

        public int ColumnIndex
        {
            get
            {
                return (int)GetValue(ColumnIndexProperty);
            }
            set
            {
                SetValue(ColumnIndexProperty, value);
            }
        }
    }
}
