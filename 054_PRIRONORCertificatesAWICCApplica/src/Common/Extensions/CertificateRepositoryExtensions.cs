/*
 * Extension methods on the certificate read model that work out which certificate stages apply,
 * using its skip-as-found flag and, for in-progress stages, the progress read model. Both return a
 * list with AsFound before AsLeft, and a failed read passes its validation state through as the
 * result.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Extensions
{
    internal static class CertificateRepositoryExtensions
    {
        public static async Task<Result<List<CertificateStage>, IValidationState>> EvaluatePerformingStages(this ICertificateReadModelRepository certificate,
            CancellationToken cancellationToken)
        {
            var stages = new List<CertificateStage>
            {
                CertificateStage.AsLeft
            };
            // AsLeft is always present, and AsFound is inserted at the front only when not
            // skipped, so false gives [AsFound, AsLeft] and true gives [AsLeft].
            return await certificate.GetSkipAsFound(cancellationToken)
                                    .TapIf(skipped => !skipped, _ => stages.Insert(0, CertificateStage.AsFound))
                                    .Map(_ => stages)
                                    .ConfigureAwait(false);
        }

        public static async Task<Result<List<CertificateStage>, IValidationState>> EvaluateInProgressStages(this ICertificateReadModelRepository certificate, IProgressRepositoryReadModel progress,
            CancellationToken cancellationToken)
        {
            var stages = new List<CertificateStage>();
            // Side effects fill the list in step order: AsFound only if not skipped and an AsFound
            // test was performed, then AsLeft if an AsLeft test was performed. Example: not
            // skipped, with AsFound performed and AsLeft not, gives [AsFound]; when skipped, the
            // chain starts from false, so AsFound is never checked.
            return await certificate.GetSkipAsFound(cancellationToken)
                             .Bind(skipped => ValidationStateBuilder.Pure(false)
                                                                    .MapIf(!skipped, _ => progress.IsAnyTestPerformed(CertificateStage.AsFound, cancellationToken))
                                                                    .TapIf(performedAF => performedAF, _ => stages.Add(CertificateStage.AsFound)))
                             .Map(_ => progress.IsAnyTestPerformed(CertificateStage.AsLeft, cancellationToken))
                             .TapIf(performedAL => performedAL, _ => stages.Add(CertificateStage.AsLeft))
                             .Map(_ => stages)
                             .ConfigureAwait(false);
        }
    }
}
