/*
 * WPF user control that exposes a label string and a maximum length as dependency properties, so
 * parent XAML can set or bind them.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Devices.Views
{
    /// <summary>
    /// Interaktionslogik für DeviceTextField.xaml
    /// </summary>
    public partial class DeviceTextField : UserControl
    {
        /// <summary>
        /// Named LabelText to match the wrapper property so XAML and bindings resolve it; it
        /// defaults to null.
        /// </summary>
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("LabelText", typeof(string), typeof(DeviceTextField));

        /// <summary>
        /// Registered without metadata, so the default is 0.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register("MaxLength", typeof(int), typeof(DeviceTextField));

        public string LabelText
        {
            // Bindings and XAML reach both values through the dependency properties directly,
            // skipping these accessors, so logic added here would not run for them.
            get
            {
                return (string)this.GetValue(LabelProperty);
            }
            set
            {
                this.SetValue(LabelProperty, value);
            }
        }

        public int MaxLength
        {
            get
            {
                return (int)this.GetValue(MaxLengthProperty);
            }
            set
            {
                this.SetValue(MaxLengthProperty, value);
            }
        }
        
        public DeviceTextField()
        {
            this.InitializeComponent();
        }
    }
}
