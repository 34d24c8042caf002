/*
 * Switches tare use on or off for the eccentricity test point of one stage by forwarding the
 * command's flag to the point.
 */
using System;
using System.Threading.Tasks;

using MediatR;

using PRIRONOR.Certificates.EP.Repositories;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Commands.Handlers
{
    public class SetEccentricityPointTareCommandHandler : AsyncRequestHandler<SetEccentricityPointTareCommand>
    {
        private readonly ITestsRepository _testsRepository;

        public SetEccentricityPointTareCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        protected override async Task Handle(SetEccentricityPointTareCommand request, System.Threading.CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var testsModel = await _testsRepository.GetTestsModel(request.TestId.Stage, cancellationToken)
                                                   .ConfigureAwait(false);

            // The stage comes from the test id. That stage's eccentricity test must already exist,
            // since Eccentricity and Point are used without null checks.
            testsModel.Eccentricity.Point.SetTare(request.UseTare);
        }
    }
}
