/*
 * A user control that stores a label, its template, a text string and settings for that text as
 * dependency properties. These settings are the wrapping, the padding, a style and a layout mode,
 * and they are all available to bindings and styles. The class does not lay out or render anything
 * itself. Its one override supplies an UberTextBlockAutomationPeer, so UI Automation clients see
 * this control through that custom peer.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using NorreRo.Controls.Automation;

namespace NorreRo.Controls
{
    public class UberTextBlock : UserControl
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(UberTextBlock));
        public static readonly DependencyProperty LabelTemplateProperty = DependencyProperty.Register("LabelTemplate", typeof(DataTemplate), typeof(UberTextBlock));
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(UberTextBlock));
        /// <summary>
        /// TextWrapping defaults to NoWrap, which is the same default that a WPF TextBlock uses.
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(UberTextBlock), new PropertyMetadata(TextWrapping.NoWrap));
        /// <summary>
        /// TextPadding is registered without metadata, so when it is never set its value is a
        /// default Thickness with all four sides equal to zero.
        /// </summary>
        public static readonly DependencyProperty TextPaddingProperty = DependencyProperty.Register("TextPadding", typeof(Thickness), typeof(UberTextBlock));
        public static readonly DependencyProperty LayoutProperty = DependencyProperty.Register("Layout", typeof(UberLayoutMode), typeof(UberTextBlock), new PropertyMetadata(UberLayoutMode.TopBottom));
        /// <summary>
        /// TextStyle holds a Style as a value and does not apply it to this control. It stays null
        /// until it is set.
        /// </summary>
        public static readonly DependencyProperty TextStyleProperty = DependencyProperty.Register("TextStyle", typeof(Style), typeof(UberTextBlock));

        public Style TextStyle
        {
            get { return (Style)GetValue(TextStyleProperty); }
            set { SetValue(TextStyleProperty, value); }
        }

        public UberLayoutMode Layout
        {
            get { return (UberLayoutMode)GetValue(LayoutProperty); }
            set { SetValue(LayoutProperty, value); }
        }

        public Thickness TextPadding
        {
            // Thickness is a struct, so this cast unboxes the stored value. Reading the property
            // when it is unset gives the zero Thickness and not null.
            get { return (Thickness)GetValue(TextPaddingProperty); }
            set { SetValue(TextPaddingProperty, value); }
        }

        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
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

        /// <summary>
        /// WPF calls this when automation first needs the peer, and this control is passed to the
        /// peer as its owner.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new UberTextBlockAutomationPeer(this);
        }
    }
}
