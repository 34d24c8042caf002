/*
 * Confirms the reading of one test point for a certificate stage. The handler loads that stage's
 * tests model from the repository and tries the linearity test before the sensitivity test. When
 * one matches, it confirms the reading of the matched point in place. When neither matches, it
 * throws a DomainModelException rather than returning a failed result. Otherwise it returns a
 * success result that carries no validation messages.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Domain.Linearity;
using PRIRONOR.Certificates.EP.Domain.Sensitivity;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Commands.Handlers
{
    public class ConfirmLinearityReadingCommandHandler :
        IRequestHandler<ConfirmLinearityTestPointReadingCommand, Result<Unit, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public ConfirmLinearityReadingCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(
            ConfirmLinearityTestPointReadingCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The stage comes from the test id nested inside the reading id, so a single
            // repository call covers both the linearity and the sensitivity tests of that stage.
            var testsModel = await _testsRepository
                .GetTestsModel(
                    request.Reading.ReadingId.PointId.TestId.Stage,
                    cancellationToken)
                .ConfigureAwait(false);

            if (testsModel.Linearity != null && testsModel.Linearity.TestId == request.Reading.ReadingId)
            {
                testsModel.Linearity
                    .Points[request.Reading.ReadingId.PointId]
                    .Reading
                    .Confirm();
            }
            else if (testsModel.Sensitivity != null
                     && testsModel.Sensitivity.TestId == request.Reading.ReadingId
                     && testsModel.Sensitivity.Point.PointId == request.Reading.ReadingId)
            {
                // The sensitivity test holds a single point, so it needs no indexer. Its point id
                // must match the request as well as its test id.
                testsModel.Sensitivity
                    .Point
                    .Reading
                    .Confirm();
            }
            else
            {
                throw new DomainModelException($"Couldn't find test with Id {request.Reading.ReadingId}");
            }

            return ValidationStateBuilder.Pure();
        }
    }
}
