using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ISFS.WPF.Core;
using NorreRo.Core.Models.DataIntegrity.Options;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.Models.DataIntegrity.AuditRules
{
    /// <summary>
    /// A rule for verifying that changes to the current reading do not exceed
    /// a given limit over ALL current reading view models used. This change
    /// to the reading cannot be rejected.
    /// </summary>
    /// <typeparam name="T">The type of background test that this performance test is for.</typeparam>
    public class ValueChangeSharedLimitAudit<T, TCertificate> : ValueChangeAudit<T, TCertificate>
        where T : BaseTestViewModel<TCertificate>
        where TCertificate : IWeighingCertificate<ICertificateCustomer, ICertificateWeighingDevice, IWeighingSpecificationData>
    {
        public const string LimitWarningMessage = "DataPointUpdateLimit";

        private readonly int _limit;
        private readonly Action _onLimitReached;
        private readonly Action<BaseWeighingReadingViewModel<T, TCertificate>> _onLimitExceeded;

        /// <summary>
        /// Static, so the count is shared by every reading of the same closed generic type, not
        /// kept per reading.
        /// </summary>
        protected static int _current;

        public ValueChangeSharedLimitAudit(
            BaseWeighingReadingViewModel<T, TCertificate> readingVm,
            int limit,
            Action onLimitReached = null,
            Action<BaseWeighingReadingViewModel<T, TCertificate>> onLimitExceeded = null)
            : base(readingVm)
        {
            // A limit of zero is allowed; the first counted change then exceeds it at once.
            if (limit < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            _limit = limit;
            _onLimitReached = onLimitReached ?? NotifyLimitReached;
            _onLimitExceeded = onLimitExceeded ?? RestartTest;

            // Each new instance resets the shared count to zero, so building another audit for any
            // reading of the same type restarts the tally.
            Interlocked.Exchange(ref _current, 0);
            RemoveLimitWarning();
        }

        protected override Task<bool> IsChangeAudited(IAuditOption option, CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        protected override Task AcceptAuditedReading(IAuditOption options, CancellationToken cancellationToken)
        {
            // Changes marked as within the current change limit are not counted at all.
            if (options.HasOption<WithinCurrentChangeLimit>())
            {
                return Task.CompletedTask;
            }

            Interlocked.Increment(ref _current);

            // Warning is raised before the limit checks, so it is already shown when the reached
            // or exceeded handler runs.
            AddLimitWarning();

            // Exact equality, so the reached handler fires only once, on the change that hits the
            // limit; every later change goes to the exceeded handler instead.
            if (_current == _limit)
            {
                _onLimitReached?.Invoke();
            }

            if (_current > _limit)
            {
                // With a limit of 5, the sixth and each following counted change call this
                // handler.
                _onLimitExceeded?.Invoke(_readingVm);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Adds a warning to the view model to warn the user that they can only
        /// change a certain number of values.
        /// </summary>
        protected virtual void AddLimitWarning()
        {
            // Warns from two changes before the limit: with a limit of 5 the warning appears on
            // the third change and stays on after that.
            if (_limit - 2 <= _current)
            {
                _readingVm.TestViewModel.AddWarning(LimitWarningMessage);
                _readingVm.TestViewModel.Validate();
            }
        }

        /// <summary>
        /// Removes the warning about changing a certain number of values from
        /// the view model.
        /// </summary>
        protected virtual void RemoveLimitWarning()
        {
            // Checks first so that Validate runs only when a warning was really removed.
            if (_readingVm.TestViewModel.Messages.Any(x => x.Key == LimitWarningMessage))
            {
                _readingVm.TestViewModel.RemoveMessage(LimitWarningMessage);
                _readingVm.TestViewModel.Validate();
            }
        }

        /// <summary>
        /// Defines behavior for when the user has reached their modification limit.
        /// </summary>
        protected virtual void NotifyLimitReached()
        {
        }

        /// <summary>
        /// Defines the behavior for when the user has exceeded their modification limit.
        /// </summary>
        /// <param name="reading">The reading whose change has exceeded the allowed limit.</param>
        protected virtual void RestartTest(BaseWeighingReadingViewModel<T, TCertificate> reading)
        {
        }
    }
}
