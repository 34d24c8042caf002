/*
 * Gives an UberTextBlock an automation peer of the Text type. Its name comes from a templated
 * child, and it drops out of the control view when it sits inside another control's template.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace NorreRo.Controls.Automation
{
    public class UberTextBlockAutomationPeer : FrameworkElementAutomationPeer
    {
        private const string ClassName = "UberTextBlock";
        private const string TextPresenterName = "TextPresenter";

        public UberTextBlockAutomationPeer(UberTextBlock owner)
            : base(owner)
        {
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Text;
        }
        
        protected override string GetClassNameCore()
        {
            return ClassName;
        }

        protected override string GetNameCore()
        {
            // Takes the name of the child TextBlock peer whose element is named TextPresenter; if
            // there is no such child, the base name is used.
            var textPresenterPeer = GetChildrenCore().OfType<TextBlockAutomationPeer>().FirstOrDefault(x => ((FrameworkElement)x.Owner).Name.Equals(TextPresenterName, StringComparison.Ordinal));

            return textPresenterPeer?.GetName() ?? base.GetNameCore();
        }

        protected override bool IsControlElementCore()
        {
            var parent = ((UberTextBlock)this.Owner).TemplatedParent;
            // Counts as a control element only when the block was not made by a template, or when
            // its templated parent is a ContentPresenter.
            return (parent == null || parent is ContentPresenter) && base.IsControlElementCore();
        }
    }
}
