/*
 * Extends the WatermarkTextBox from the Xceed WPF Toolkit, so it keeps that control's watermark
 * support. It adds a label, a label template and a layout mode as dependency properties that
 * markup can bind or style. The class has no logic of its own.
 */
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace NorreRo.Controls
{
    public class UberTextBox : WatermarkTextBox
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(UberTextBox));
        public static readonly DependencyProperty LabelTemplateProperty = DependencyProperty.Register("LabelTemplate", typeof(DataTemplate), typeof(UberTextBox));
        /// <summary>
        /// The layout defaults to TopBottom, while the label and its template stay null until they
        /// are set.
        /// </summary>
        public static readonly DependencyProperty LayoutProperty = DependencyProperty.Register("Layout", typeof(UberLayoutMode), typeof(UberTextBox), new PropertyMetadata(UberLayoutMode.TopBottom));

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
