/*
 * Read-only progress queries over certification work. They return article progress read models,
 * yes/no checks for static calibration, package calibration and performed static or dynamic tests,
 * and a detailed per-article status for each dynamic test type. All results are plain values, with
 * no Result wrapper.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Progress.Contracts
{
    public interface IProgressRepositoryReadModel
    {
        Task<IEnumerable<ArticleProgressReadModel>> GetArticles(CancellationToken cancellationToken);
        Task<bool> IsStaticCalibrated(int laneNumber, int conveyorNumber, string stage, CancellationToken cancellationToken);
        Task<bool> IsPackageCalibrated(string articleId, CancellationToken cancellationToken);
        Task<bool> IsAnyPackageCalibrated(CancellationToken cancellationToken);
        /// <summary>
        /// The two overloads differ only in the stage filter: one takes a CertificateStage and the
        /// other takes none.
        /// </summary>
        Task<bool> IsAnyStaticTestPerformed(CertificateStage stage, CancellationToken cancellationToken);
        Task<bool> IsAnyStaticTestPerformed(CancellationToken cancellationToken);
        Task<bool> IsAnyDynamicTestPerformed(CertificateStage stage, CancellationToken cancellationToken);
        /// <summary>
        /// Each optional selector is a predicate over one dynamic test type (reproducibility,
        /// repeatability or eccentricity) and defaults to null. The token comes first because
        /// optional parameters must follow the required ones.
        /// </summary>
        Task<bool> IsAnyDynamicTestPerformed(CancellationToken cancellationToken,
            Func<DynamicReproducibilityTest, bool> dRprSelector = null,
            Func<DynamicRepeatabilityTest, bool> dRepSelector = null,
            Func<DynamicEccentricityTest, bool> dEccSelector = null);
        Task<bool> IsAnyTestPerformed(CertificateStage stage, CancellationToken cancellationToken);
        /// <summary>
        /// Here the stage is a string, whereas the any-test checks take a CertificateStage.
        /// </summary>
        Task<DetailedArticleTestStatus> GetDynamicEccentricityTestStatus(string articleId, string stage, CancellationToken cancellationToken);
        Task<DetailedArticleTestStatus> GetDynamicRepeatabilityTestStatus(string articleId, string stage, CancellationToken cancellationToken);
        Task<DetailedArticleTestStatus> GetDynamicReproducibilityTestStatus(string articleId, string stage, CancellationToken cancellationToken);
    }
}
