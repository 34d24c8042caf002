/*
 * Confirms the wrapped reading when the audit command runs. It skips confirming only when the
 * caller's options ask to preserve an existing confirm time and the reading already has one. The
 * before-audit command can never execute.
 */
using ISFS.WPF.Core;

using NorreRo.Core.Models.DataIntegrity.Options;

using System;
using System.Windows.Input;

namespace NorreRo.Core.Models.DataIntegrity.AuditRules
{
    public class ConfirmReading : IReadingAudit
    {
        protected readonly IDiReading _reading;

        public ICommand AuditCommand { get; }
        public ICommand BeforeAuditCommand { get; } = new DelegateCommand(_ => { }, _ => false);

        public ConfirmReading(IDiReading reading)
        {
            _reading = reading ?? throw new ArgumentNullException(nameof(reading));
            AuditCommand = new DelegateCommand(Confirm);
        }

        protected virtual void Confirm(object parameter)
        {
            // A MinValue confirm time counts as never confirmed, so the preserve option still lets
            // the reading be confirmed.
            if (!(parameter is IAuditOption options) || !options.HasOption<PreserveConfirmTimeWhenExists>() ||
                _reading.ConfirmTime == DateTimeOffset.MinValue)
            {
                _reading.Confirm();
            }
        }
    }
}
