/*
 * A user control that stores a label, a postfix string, a template for each, a layout mode and a
 * result value as dependency properties. Bindings and styles read these values, and the class
 * itself neither computes nor validates them. It also replaces the automation peer that WPF
 * creates for it by default, so UI Automation clients receive an UberResultViewAutomationPeer for
 * this control.
 */
using NorreRo.Controls.Automation;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace NorreRo.Controls
{
    public class UberResultView : UserControl
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(UberResultView));
        public static readonly DependencyProperty LabelTemplateProperty = DependencyProperty.Register("LabelTemplate", typeof(DataTemplate), typeof(UberResultView));
        /// <summary>
        /// Postfix and PostfixTemplate work as a pair in the same way as Label and LabelTemplate.
        /// Both are registered without metadata, so they read as null until something assigns them.
        /// </summary>
        public static readonly DependencyProperty PostfixProperty = DependencyProperty.Register("Postfix", typeof(string), typeof(UberResultView));
        public static readonly DependencyProperty PostfixTemplateProperty = DependencyProperty.Register("PostfixTemplate", typeof(DataTemplate), typeof(UberResultView));
        public static readonly DependencyProperty LayoutProperty = DependencyProperty.Register("Layout", typeof(UberLayoutMode), typeof(UberResultView), new PropertyMetadata(UberLayoutMode.TopBottom));
        /// <summary>
        /// Result reads as NA until it is assigned or bound. Unlike the string and template
        /// properties, it is therefore never null.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register("Result", typeof(UberResultType), typeof(UberResultView), new PropertyMetadata(UberResultType.NA));

        public UberResultType Result
        {
            // SetValue rejects any value that is not of the registered type, so this unboxing cast
            // holds for every value stored through the property system.
            get { return (UberResultType)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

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

        public DataTemplate PostfixTemplate
        {
            get { return (DataTemplate)GetValue(PostfixTemplateProperty); }
            set { SetValue(PostfixTemplateProperty, value); }
        }

        public string Postfix
        {
            get { return (string)GetValue(PostfixProperty); }
            set { SetValue(PostfixProperty, value); }
        }

        public DataTemplate LabelTemplate
        {
            get { return (DataTemplate)GetValue(LabelTemplateProperty); }
            set { SetValue(LabelTemplateProperty, value); }
        }

        /// <summary>
        /// WPF calls this override when an automation client first asks for the control's peer.
        /// Returning the custom peer here replaces the generic one that a UserControl would
        /// otherwise get, and this control is passed to it as the owner.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new UberResultViewAutomationPeer(this);
        }
    }
}
