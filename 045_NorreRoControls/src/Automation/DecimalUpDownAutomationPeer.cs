/*
 * Exposes a DecimalUpDown to UI Automation as a spinner whose value can be read and written as
 * text. GetPattern answers the Value pattern with the peer itself, so automation clients reach the
 * owner's Value property through Value and SetValue.
 */
using System;
using System.Globalization;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace NorreRo.Controls.Automation
{
    public sealed class DecimalUpDownAutomationPeer : FrameworkElementAutomationPeer, IValueProvider
    {
        private const string ClassName = "DecimalUpDown";

        private readonly DecimalUpDown _owner;

        public DecimalUpDownAutomationPeer(DecimalUpDown owner) : base(owner)
        {
            _owner = owner ?? throw new ArgumentNullException(nameof(owner));
        }

        protected override string GetClassNameCore()
        {
            return ClassName;
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Spinner;
        }

        public override object GetPattern(PatternInterface patternInterface)
        {
            // Only the Value pattern is served here; every other pattern request falls through to
            // the base peer.
            if (patternInterface == PatternInterface.Value)
            {
                return this;
            }

            return base.GetPattern(patternInterface);
        }

        /// <summary>
        /// Null when the owner has no value, so clients get no text rather than a zero.
        /// </summary>
        public string Value => _owner.Value?.ToString(CultureInfo.CurrentCulture);
        public bool IsReadOnly => false;

        public void SetValue(string value)
        {
            // Parsed in the current culture, the same one Value formats with; text that cannot be
            // parsed throws FormatException.
            _owner.Value = Convert.ToDecimal(value, CultureInfo.CurrentCulture);
        }
    }
}
