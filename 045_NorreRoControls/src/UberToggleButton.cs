/*
 * Extends the WPF ToggleButton with a text label, a label template and a layout mode, all
 * registered as dependency properties that XAML can set, bind or style. The button's checked state
 * and click handling come unchanged from ToggleButton, and this class only stores the three extra
 * values.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
namespace NorreRo.Controls
{
    public class UberToggleButton : ToggleButton
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(UberToggleButton));
        public static readonly DependencyProperty LabelTemplateProperty = DependencyProperty.Register("LabelTemplate", typeof(DataTemplate), typeof(UberToggleButton));
        /// <summary>
        /// Layout starts as TopBottom, and the label properties start as null.
        /// </summary>
        public static readonly DependencyProperty LayoutProperty = DependencyProperty.Register("Layout", typeof(UberLayoutMode), typeof(UberToggleButton), new PropertyMetadata(UberLayoutMode.TopBottom));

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
