/*
 * Handles the eccentricity-point test-load command: it loads the tests model for the command's
 * stage and updates the eccentricity point's load, used weights and reason.
 */
using System;
using System.Threading;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;

namespace PRIRONOR.Certificates.EP.Application.Customer.Commands.Handlers
{
    using System.Threading.Tasks;
    using EP.Repositories;
    using MediatR;

    public class SetEccentricityPointTestLoadCommandHandler : AsyncRequestHandler<SetEccentricityPointTestLoadCommand>
    {
        private readonly ITestsRepository _testsRepository;

        public SetEccentricityPointTestLoadCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }
        
        protected override async Task Handle(SetEccentricityPointTestLoadCommand request, CancellationToken cancellationToken)
        {
            if(request is null) throw new ArgumentNullException(nameof(request));
            // Only the Stage part of TestId selects which tests model is loaded; the rest of the
            // id is not used here.
            var tests = await _testsRepository.GetTestsModel(request.TestId.Stage, cancellationToken).ConfigureAwait(false);
            // The load is passed as the OriginalValue of the nested TestLoad, not as the whole
            // test-load object.
            tests.Eccentricity.Point.UpdateLoad(request.TestLoad.TestLoad.OriginalValue, request.TestLoad.UsedWeights, request.Reason);
        }
    }
}
