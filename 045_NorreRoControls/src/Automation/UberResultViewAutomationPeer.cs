/*
 * Exposes an UberResultView to UI Automation as a read-only value. GetPattern answers the Value
 * pattern with the peer itself, and Value reports the string form of the owner's Result.
 */
using System;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace NorreRo.Controls.Automation
{
    public class UberResultViewAutomationPeer : FrameworkElementAutomationPeer, IValueProvider
    {
        private const string ClassName = "UberResultView";

        private readonly UberResultView _owner;

        public UberResultViewAutomationPeer(UberResultView owner) : base(owner)
        {
            _owner = owner ?? throw new ArgumentNullException(nameof(owner));
        }

        public string Value => _owner.Result.ToString();
        public bool IsReadOnly => true;

        /// <summary>
        /// IsReadOnly already tells clients not to write; a write made anyway fails with
        /// InvalidOperationException instead of being ignored.
        /// </summary>
        public void SetValue(string value)
        {
            throw new InvalidOperationException("The control is read-only");
        }

        public override object GetPattern(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Value)
            {
                return this;
            }

            return base.GetPattern(patternInterface);
        }

        protected override string GetClassNameCore()
        {
            return ClassName;
        }
    }
}
