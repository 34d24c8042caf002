/*
 * Checks that a test article calibration belongs to its article and fits it. The calibration must
 * have the same article id and the same tare, be marked calibrated, and carry a correction factor.
 * Each failed check throws DomainValidationException immediately, instead of returning a failed
 * result.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Impl.Validations
{
    public class CalibrationToArticleValidator : IModelValidator<TestArticle, TestArticleCalibration>
    {
        public Task<Result<Unit, IValidationState>> Validate(TestArticle parent, TestArticleCalibration child, CancellationToken cancellationToken)
        {
            // The calibration is checked for null before the article, so when both are null the
            // calibration message is the one reported.
            if(child is null)
            {
                throw new DomainValidationException("Calibration cannot be null");
            }
            
            if (parent is null)
            {
                throw new DomainValidationException("Article cannot be null");
            }
            
            if (child.ArticleId != parent.Id)
            {
                throw new DomainValidationException("Calibration done for a different article.");
            }
            // Tare is compared with !=, so the tare recorded at calibration must still match the
            // article's current tare exactly.
            if (child.Tare != parent.Tare)
            {
                throw new DomainValidationException("Tare values are different");
            }
            if(!child.Calibrated)
            {
                throw new DomainValidationException("Calibration invalid. Article is not calibrated.");
            }
            if (!child.CorrectionFactor.HasValue)
            {
                throw new DomainValidationException("Correction factor is missing.");
            }

            // Reached only when every check passes; the cancellation token is never consulted.
            return Task.FromResult(ValidationStateBuilder.Pure());

        }
    }
}
