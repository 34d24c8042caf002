/*
 * Records the load applied in an eccentricity test. The handler loads the tests model for the
 * stage named by the candidate's test id. It updates the point with the original load value, the
 * weights used to make it up and the audit reason, then reports success.
 * SetEccentricityTestLoadCmdValidator checks the same command type against a specification.
 */
using System;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Commands.Handlers
{
    public class SetEccentricityPointTestLoadCommandHandler : IRequestHandler<SetEccentricityTestLoadCommand<AuditableEccentricityTestLoadCandidate>, Result<Unit, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public SetEccentricityPointTestLoadCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetEccentricityTestLoadCommand<AuditableEccentricityTestLoadCandidate> request, System.Threading.CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var testModel = await _testsRepository.GetTestsModel(request.TestLoad.TestId.Stage, cancellationToken)
                                                  .ConfigureAwait(false);

            // Only OriginalValue of the nested load is passed on, so any other figures held beside
            // it in the candidate are not used here.
            testModel.Eccentricity.Point.UpdateLoad(request.TestLoad.TestLoad.TestLoad.OriginalValue,
                                                    request.TestLoad.TestLoad.UsedWeights,
                                                    request.TestLoad.Reason);

            return ValidationStateBuilder.Pure();
        }
    }
}
