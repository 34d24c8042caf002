/*
 * A WPF card control that takes header, content and footer data templates as dependency
 * properties, so markup can set or bind them. Because of the ContentProperty attribute, anything
 * written directly inside the element in XAML is assigned to CardContentTemplate. When its
 * template is applied, the control insists that all three templates are present.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace NorreRo.CommonUi.Screens.AdditionalEquipment.View
{
    [ContentProperty("CardContentTemplate")]
    public partial class EquipmentCard : UserControl
    {
        /// <summary>
        /// None of the three registrations gives metadata, so each template is null until markup
        /// sets it, which OnApplyTemplate rejects.
        /// </summary>
        public static readonly DependencyProperty CardHeaderTemplateProperty =
            DependencyProperty.Register("CardHeaderTemplate", typeof(DataTemplate), typeof(EquipmentCard));

        public static readonly DependencyProperty CardContentTemplateProperty =
            DependencyProperty.Register("CardContentTemplate", typeof(DataTemplate), typeof(EquipmentCard));

        public static readonly DependencyProperty CardFooterTemplateProperty =
            DependencyProperty.Register("CardFooterTemplate", typeof(DataTemplate), typeof(EquipmentCard));

        public DataTemplate CardHeaderTemplate
        {
            get { return (DataTemplate)GetValue(CardHeaderTemplateProperty); }
            set { SetValue(CardHeaderTemplateProperty, value); }
        }

        public DataTemplate CardContentTemplate
        {
            get { return (DataTemplate)GetValue(CardContentTemplateProperty); }
            set { SetValue(CardContentTemplateProperty, value); }
        }

        public DataTemplate CardFooterTemplate
        {
            get { return (DataTemplate)GetValue(CardFooterTemplateProperty); }
            set { SetValue(CardFooterTemplateProperty, value); }
        }

        public EquipmentCard()
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            // Checks run header, content, footer, so only the first missing template is named in
            // the ArgumentException; base.OnApplyTemplate runs only when all three are set.
            if (CardHeaderTemplate == null) throw new ArgumentException("CardHeaderTemplate is required");
            if (CardContentTemplate == null) throw new ArgumentException("CardContentTemplate is required");
            if (CardFooterTemplate == null) throw new ArgumentException("CardFooterTemplate is required");
            base.OnApplyTemplate();
        }
    }
}
