/*
 * Reports whether the test load calibration stored for an article is completed. It returns the
 * Completed flag or a validation error when no calibration is found.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.GetCompleted
{
    public sealed class GetTestLoadCalibrationCompletedQueryHandler
        : IRequestHandler<GetTestLoadCalibrationCompletedQuery, Result<bool, IValidationState>>
    {
        private readonly ITestLoadCalibrationRepository _repository;

        public GetTestLoadCalibrationCompletedQueryHandler(ITestLoadCalibrationRepository repository)
        {
            this._repository = repository ?? throw new ArgumentNullException(nameof(repository));
        }

        public Task<Result<bool, IValidationState>> Handle(GetTestLoadCalibrationCompletedQuery request, CancellationToken cancellationToken)
        {
            // A null request throws instead of producing a failed Result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The calibration is loaded by ArticleId. EnsureNotNull turns a null result into a
            // failure carrying the error from ValidationStateBuilder.Zero(), so Map reads
            // Completed only when a calibration exists.
            return this._repository.GetAsync(request.ArticleId, cancellationToken)
                                   .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                                   .Map(calibration => calibration.Completed);
        }
    }
}
