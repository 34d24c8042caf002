using System;
using System.Linq;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using ISFS.WPF.Core;
using NorreRo.Core.Models.DataIntegrity.Options;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Enums;

namespace NorreRo.Core.Models.DataIntegrity.AuditRules
{
    /// <summary>
    /// A change to the value of a test has occurred and the user must provide a reason for the change.
    /// </summary>
    /// <typeparam name="T">The type of background test that this performance test is for.</typeparam>
    public class ValueChangeReasonAudit<T, TCertificate> : ValueChangeAudit<T, TCertificate>
        where T : BaseTestViewModel<TCertificate>
        where TCertificate : IWeighingCertificate<ICertificateCustomer, ICertificateWeighingDevice, IWeighingSpecificationData>
    {
        public Maybe<ValueChangeReason> Reason { get; protected set; }

        public ValueChangeReasonAudit(BaseWeighingReadingViewModel<T, TCertificate> readingVm) : base(readingVm)
        {
            // The command passes no cancellation token, so a reason prompt started from it cannot
            // be cancelled through the token.
            AuditCommand = new DelegateCommand(async obj => await AuditReading(obj, default(System.Threading.CancellationToken)).ConfigureAwait(false));
        }

        /// <summary>
        /// Gets the audit reason for the value change.
        /// </summary>
        /// <returns>Returns None if audit reason has yet to be obtained.</returns>
        protected virtual Maybe<ValueChangeReason> GetAuditReason()
        {
            return Maybe<ValueChangeReason>.None;
        }

        /// <summary>
        /// Handles the behavior that should occur before and possibly cancel
        /// the actual value change audit.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token for the change.</param>
        protected virtual Task HandleAuditReason(System.Threading.CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        protected override Task AuditReading(object param, System.Threading.CancellationToken cancellationToken)
        {
            return base.AuditReading(param, cancellationToken);
        }

        /// <summary>
        /// Sealed so that every subclass takes the reason from the audit option first and falls
        /// back to GetAuditReason only when none was passed.
        /// </summary>
        protected sealed override Task<bool> IsChangeAudited(IAuditOption option, System.Threading.CancellationToken cancellationToken)
        {
            ValueChangeReason? reason;
            switch (option)
            {
                case WithAuditReasonProvided withReason:
                    reason = withReason.Reason;
                    break;
                case AuditOptions options:
                    // When several options are bundled, only the first WithAuditReasonProvided is
                    // used; later ones are ignored.
                    var genericOption = options.FirstOrDefault(x => x is WithAuditReasonProvided) as WithAuditReasonProvided;
                    
                    reason = genericOption?.Reason;
                    break;
                default:
                    reason = null;
                    break;
            }

            // Reason is overwritten on every check, so a reason from an earlier change never
            // carries over to the next one.
            Reason = reason.HasValue ? (Maybe<ValueChangeReason>)reason.Value : GetAuditReason();

            // Without a reason the change counts as not audited; the base class decides what
            // happens to the reading then.
            if (Reason.HasNoValue)
            {
                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// The reason handling runs only after the change is accepted as audited, so Reason has a
        /// value here.
        /// </summary>
        protected override Task AcceptAuditedReading(IAuditOption options, System.Threading.CancellationToken cancellationToken)
        {
            return HandleAuditReason(cancellationToken);
        }
    }
}
