/*
 * A WPF user control exposing two bindable settings as dependency properties: a default item data
 * template and a flag for wrapping items.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.CommonUi.Screens.AdditionalEquipment.View
{
    public partial class EquipmentView : UserControl
    {
        /// <summary>
        /// Defaults to null, so no template is supplied unless markup sets one.
        /// </summary>
        public static readonly DependencyProperty DefaultTemplateProperty =
            DependencyProperty.Register("DefaultTemplate",
                typeof(DataTemplate), typeof(EquipmentView), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to true, so wrapping stays on unless markup turns it off.
        /// </summary>
        public static readonly DependencyProperty WrapItemsProperty =
            DependencyProperty.Register("WrapItems",
                typeof(bool), typeof(EquipmentView), new PropertyMetadata(true));

        public DataTemplate DefaultTemplate
        {
            get { return (DataTemplate)GetValue(DefaultTemplateProperty); }
            set { SetValue(DefaultTemplateProperty, value); }
        }

        public bool WrapItems
        {
            get { return (bool)GetValue(WrapItemsProperty); }
            set { SetValue(WrapItemsProperty, value); }
        }

        public EquipmentView()
        {
            InitializeComponent();
        }
    }
}
