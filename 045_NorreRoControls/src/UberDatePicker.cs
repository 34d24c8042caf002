/*
 * Adds a text label, a label template and a layout mode to the standard WPF date picker as
 * dependency properties, so markup can bind or style them. It keeps the date picker's own behavior
 * unchanged, and the class does nothing with the values beyond storing them.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.Controls
{
    public class UberDatePicker : DatePicker
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(UberDatePicker));
        public static readonly DependencyProperty LabelTemplateProperty = DependencyProperty.Register("LabelTemplate", typeof(DataTemplate), typeof(UberDatePicker));
        /// <summary>
        /// Layout has a default of TopBottom, while both label properties are null until they are
        /// set.
        /// </summary>
        public static readonly DependencyProperty LayoutProperty = DependencyProperty.Register("Layout", typeof(UberLayoutMode), typeof(UberDatePicker), new PropertyMetadata(UberLayoutMode.TopBottom));

        public UberLayoutMode Layout
        {
            get { return (UberLayoutMode)GetValue(LayoutProperty); }
            set { SetValue(LayoutProperty, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public DataTemplate LabelTemplate
        {
            get { return (DataTemplate)GetValue(LabelTemplateProperty); }
            set { SetValue(LabelTemplateProperty, value); }
        }
    }
}
