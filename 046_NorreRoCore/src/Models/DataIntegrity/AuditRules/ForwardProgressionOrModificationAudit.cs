/*
 * Stops the rest of an audit chain when the user has not navigated forward past the reading's test
 * point and the reading is unchanged since the before-audit snapshot. The before-audit command
 * stores a snapshot from the reading provider. The audit command compares a fresh one against it
 * and, when the check passes, clears the snapshot. The provider field is not assigned in this
 * class, so a derived class must set it before either command runs.
 */
using CSharpFunctionalExtensions;
using ISFS.WPF.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models.DataIntegrity.Options;
using NorreRo.Core.ViewModels;
using System;
using System.Windows.Input;

namespace NorreRo.Core.Models.DataIntegrity.AuditRules
{
    public class ForwardProgressionOrModificationAudit<T, TCertificate> : IReadingAudit
        where T : BaseTestViewModel<TCertificate>
        where TCertificate : PRIRONOR.Certificates.Common.Models.IWeighingCertificate<PRIRONOR.Certificates.Common.Models.ICertificateCustomer, PRIRONOR.Certificates.Common.Models.ICertificateWeighingDevice, PRIRONOR.Certificates.Common.Models.IWeighingSpecificationData>
    {
        private readonly BaseWeighingReadingViewModel<T, TCertificate> _reading;
        protected Func<IAuditedReading<T, TCertificate>> _readingProvider;
        protected Maybe<IAuditedReading<T, TCertificate>> _originalReading;

        public ICommand BeforeAuditCommand { get; }
        public ICommand AuditCommand { get; }

        public ForwardProgressionOrModificationAudit(BaseWeighingReadingViewModel<T, TCertificate> reading)
        {
            _reading = reading ?? throw new ArgumentNullException(nameof(reading));
            BeforeAuditCommand = new DelegateCommand(_ => Synchronize(), _ => true);
            AuditCommand = new DelegateCommand(CheckForwardNavigation);
        }

        private void CheckForwardNavigation(object parameter)
        {
            var option = parameter as IAuditOption;
            // With WithNavigationNotRequired present, the navigation check is skipped and the
            // snapshot is simply cleared.
            if (!option.HasOption<WithNavigationNotRequired>())
            {
                if (!TrackingNavigationBehavior.NavigatedForwardRelativeTo((_reading as IDiReading)?.TestPoint, true))
                {
                    var candidate = _readingProvider();
                    // A missing snapshot, meaning before-audit did not run or the snapshot was
                    // already cleared, also stops the chain; otherwise equality means the reading
                    // was not modified.
                    if (!_originalReading.HasValue || _originalReading.GetValueOrThrow().Equals(candidate))
                    {
                        // Append only adds to an AuditOptions set, which ReadingAuditCollection
                        // checks before each later child.
                        option.Append(new StopAudit());
                        return;
                    }
                }
            }
            // Clearing here means every audit pass needs its own preceding before-audit snapshot.
            _originalReading = Maybe<IAuditedReading<T, TCertificate>>.None;
        }

        void Synchronize() => _originalReading = Maybe<IAuditedReading<T, TCertificate>>.From(_readingProvider());
    }
}
