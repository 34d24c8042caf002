/*
 * Runs several reading audits as one composite audit. Callers execute BeforeAuditCommand and then
 * AuditCommand. Each command wraps the parameter into a new AuditOptions set, checks the optional
 * gate option, and forwards the set to the children in order. Handled turns false when a
 * before-audit pass starts and true after an audit pass, so it marks a pending pair.
 */
using ISFS.WPF.Core;

using NorreRo.Core.Models.DataIntegrity.Options;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;

namespace NorreRo.Core.Models.DataIntegrity.AuditRules
{
    public class ReadingAuditCollection : IHandledReadingAudit, IEnumerable<IReadingAudit>
    {
        private readonly IEnumerable<IReadingAudit> _audits;
        private readonly IAuditOption _option;
        public ICommand BeforeAuditCommand { get; }
        public ICommand AuditCommand { get; }
        /// <summary>
        /// Starts true, so a collection that has never been before-audited reports nothing pending.
        /// </summary>
        public bool Handled { get; private set; } = true;

        public ReadingAuditCollection(params IReadingAudit[] audits)
        {
            _audits = audits;
            BeforeAuditCommand = new DelegateCommand(BeforeAudit);
            AuditCommand = new DelegateCommand(Audit);
        }

        public ReadingAuditCollection(IAuditOption option, params IReadingAudit[] audits) : this(audits)
        {
            _option = option ?? throw new ArgumentNullException(nameof(option));
        }

        private void BeforeAudit(object p)
        {
            var options = ExtractOption(p);
            if (CanAudit(options))
            {
                StartHandling();
                foreach (var audit in _audits)
                {
                    audit.BeforeAuditCommand?.Execute(options);
                }
            }
        }

        private void Audit(object p)
        {
            var options = ExtractOption(p);
            if (CanAudit(options))
            {
                foreach (var audit in _audits)
                {
                    // StopAudit is checked before each child, so the child that appends it
                    // finishes and only the later ones are skipped; Handled is still completed.
                    if (options.HasOption<StopAudit>())
                    {
                        break;
                    }
                    // options is null only for a non-null parameter that is not an IAuditOption;
                    // that raw parameter is then passed through as is.
                    audit.AuditCommand?.Execute(options ?? p);
                }
                CompleteHandling();
            }
        }

        private void StartHandling()
        {
            Handled = false;
        }
        private void CompleteHandling()
        {
            Handled = true;
        }

        private bool CanAudit(IAuditOption external)
        {
            if (_option != null)
            {
                // With a gate option set, only an ISatisfiedAuditOption can allow auditing, and it
                // judges its own option combined with the caller's. A gate of any other type
                // blocks both commands.
                return _option is ISatisfiedAuditOption satisfied && satisfied.IsSatisfied(
                           new AuditOptions(_option, external));
            }
            return true;
        }

        private IAuditOption ExtractOption(object param)
        {
            var options = param as IAuditOption;
            // Null becomes an empty set and an option is wrapped in a fresh set, so StopAudit
            // appended in one run stays in that run's set. Any other parameter yields null.
            if (param == null || options != null)
            {
                options = new AuditOptions(param != null ? new[] { options } : Array.Empty<IAuditOption>());
            }
            return options;
        }

        public IEnumerator<IReadingAudit> GetEnumerator() => _audits.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
