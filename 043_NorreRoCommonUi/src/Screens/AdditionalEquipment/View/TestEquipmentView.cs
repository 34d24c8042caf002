/*
 * A WPF user control with one required data template, EquipmentHeaderTemplate, which also receives
 * content written directly inside the element in XAML through the ContentProperty attribute.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace NorreRo.CommonUi.Screens.AdditionalEquipment.View
{
    [ContentProperty("EquipmentHeaderTemplate")]
    public partial class TestEquipmentView : UserControl
    {
        public static readonly DependencyProperty EquipmentHeaderTemplateProperty =
            DependencyProperty.Register("EquipmentHeaderTemplate", typeof(DataTemplate), typeof(TestEquipmentView), new PropertyMetadata(null));

        public DataTemplate EquipmentHeaderTemplate
        {
            get { return (DataTemplate)GetValue(EquipmentHeaderTemplateProperty); }
            set { SetValue(EquipmentHeaderTemplateProperty, value); }
        }

        public TestEquipmentView()
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            // The template defaults to null, so applying the template without setting it throws an
            // ArgumentException that names the property, before base.OnApplyTemplate runs.
            if (EquipmentHeaderTemplate == null) throw new ArgumentException($"{nameof(EquipmentHeaderTemplate)} is required");

            base.OnApplyTemplate();
        }
    }
}
