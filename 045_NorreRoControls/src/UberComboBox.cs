/*
 * Extends the standard WPF combo box with a text label, a template for that label and a layout
 * mode. All three are dependency properties, so XAML can set, bind, style or animate them like
 * built-in properties. The class only stores these values and adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.Controls
{
    public class UberComboBox : ComboBox
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(UberComboBox));
        public static readonly DependencyProperty LabelTemplateProperty = DependencyProperty.Register("LabelTemplate", typeof(DataTemplate), typeof(UberComboBox));
        /// <summary>
        /// Label and LabelTemplate have no metadata and start as null, while Layout starts as
        /// TopBottom until it is assigned.
        /// </summary>
        public static readonly DependencyProperty LayoutProperty = DependencyProperty.Register("Layout", typeof(UberLayoutMode), typeof(UberComboBox), new PropertyMetadata(UberLayoutMode.TopBottom));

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
