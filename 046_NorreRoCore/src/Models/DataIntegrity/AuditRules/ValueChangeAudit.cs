/*
 * Base for audits that track a reading's value across audit runs and either accept or roll back
 * changes. A derived class must set the reading provider. Each audit takes a fresh candidate from
 * it and stores it directly when no audit is needed. When an audit is needed, IsAudited decides
 * between accepting, which stores the candidate, and rejecting, which rolls the view model back
 * through the stored reading. The first audit is always accepted. AuditFromConfirmedReading lets a
 * derived class seed the stored reading from a confirmed reading, so that even the first change
 * goes through IsChangeAudited.
 */
using CSharpFunctionalExtensions;
using ISFS.WPF.Core;

using NorreRo.Core.Models.DataIntegrity.Options;
using NorreRo.Core.ViewModels;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorreRo.Core.Models.DataIntegrity.AuditRules
{
    public abstract class ValueChangeAudit<T, TCertificate> : IReadingAudit
        where T : BaseTestViewModel<TCertificate>
        where TCertificate : PRIRONOR.Certificates.Common.Models.IWeighingCertificate<PRIRONOR.Certificates.Common.Models.ICertificateCustomer, PRIRONOR.Certificates.Common.Models.ICertificateWeighingDevice, PRIRONOR.Certificates.Common.Models.IWeighingSpecificationData>
    {
        protected BaseWeighingReadingViewModel<T, TCertificate> _readingVm;
        protected Func<IAuditedReading<T, TCertificate>> _auditedReadingProvider;
        /// <summary>
        /// Set by the first accepted audit or by seeding; after that, IsChangeAudited makes the
        /// decision.
        /// </summary>
        protected bool _auditRequested = false;
        protected Maybe<IAuditedReading<T, TCertificate>> _auditedReading;

        public ICommand AuditCommand { get; protected set; }
        public ICommand BeforeAuditCommand { get; protected set; } = new DelegateCommand(_ => { }, _ => false);

        public ValueChangeAudit(BaseWeighingReadingViewModel<T, TCertificate> readingVm)
        {
            _readingVm = readingVm ?? throw new ArgumentNullException(nameof(readingVm));
            // The async lambda runs as a fire-and-forget handler, so Execute returns at the first
            // await that does not complete synchronously.
            AuditCommand = new DelegateCommand(async obj => await AuditReading(obj, default).ConfigureAwait(false));
        }

        protected virtual async Task AuditReading(object param, CancellationToken cancellationToken)
        {
            var options = param as IAuditOption;
            // The candidate is taken before the decision, so it is the value that gets stored or
            // compared.
            var candidate = _auditedReadingProvider();
            if (RequiresAudit())
            {
                if (await IsAudited(options, cancellationToken).ConfigureAwait(false))
                {
                    await AcceptAudit(candidate, options, cancellationToken).ConfigureAwait(false);
                }
                else
                {
                    await RejectAudit(options, cancellationToken).ConfigureAwait(false);
                }
            }
            else
            {
                _auditedReading = Maybe<IAuditedReading<T, TCertificate>>.From(candidate);
            }

            bool RequiresAudit()
                => options.HasOption<WithAuditRequired>() || _auditedReading != candidate;
        }

        private async Task AcceptAudit(IAuditedReading<T, TCertificate> candidate, IAuditOption options, CancellationToken cancellationToken)
        {
            // On the first accept there is no stored reading yet, so the hook is skipped, but the
            // candidate is stored either way.
            if (_auditedReading.HasValue)
            {
                await AcceptAuditedReading(options, cancellationToken).ConfigureAwait(false);
            }
            _auditedReading = Maybe<IAuditedReading<T, TCertificate>>.From(candidate);
        }

        protected virtual Task AcceptAuditedReading(IAuditOption options, CancellationToken cancellationToken)
            => Task.CompletedTask;

        protected virtual Task RejectAudit(IAuditOption option, CancellationToken cancellationToken)
        {
            // With no stored reading nothing is rolled back. The stored reading is left in place,
            // so the next candidate is compared against it again.
            _auditedReading.GetValueOrDefault()?.Rollback(_readingVm);
            return Task.CompletedTask;
        }

        private Task<bool> IsAudited(IAuditOption option, CancellationToken cancellationToken)
        {
            // The first audit is accepted without consulting IsChangeAudited.
            if (!_auditRequested)
            {
                _auditRequested = true;
                return Task.FromResult(true);
            }
            return IsChangeAudited(option, cancellationToken);
        }

        protected virtual Task<bool> IsChangeAudited(IAuditOption option, CancellationToken cancellationToken)
            => Task.FromResult(true);

        protected void AuditFromConfirmedReading()
        {
            // Seeds only before any audit has happened; a view model that is not an IDiReading is
            // treated as confirmed.
            if (!_auditRequested && (!(_readingVm is IDiReading diReading) || diReading.IsConfirmed))
            {
                _auditRequested = true;
                _auditedReading = Maybe<IAuditedReading<T, TCertificate>>.From(_auditedReadingProvider());
            }
        }
    }
}
