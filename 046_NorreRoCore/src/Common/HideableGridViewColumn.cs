using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.Core.Common
{
    /// <summary>
    /// A grid view column that IsVisible hides (width 0) and shows again at the width it had.
    /// </summary>
    public class HideableGridViewColumn : GridViewColumn
    {
        private double _visibleWidth = double.NaN;

        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(HideableGridViewColumn),
                new FrameworkPropertyMetadata(true, OnIsVisibleChanged));

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        private static void OnIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var column = (HideableGridViewColumn)d;
            if ((bool)e.NewValue)
            {
                column.Width = column._visibleWidth;
            }
            else
            {
                column._visibleWidth = column.Width;
                column.Width = 0;
            }
            column.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsVisible)));
        }
    }
}
