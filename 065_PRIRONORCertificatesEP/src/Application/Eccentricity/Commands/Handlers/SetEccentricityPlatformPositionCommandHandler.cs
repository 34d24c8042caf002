/*
 * Changes where the receptor sits for the eccentricity test point of one stage by passing the
 * requested position straight to the point. The handler returns nothing, so failures reach the
 * caller only as exceptions.
 */
using System;
using System.Threading.Tasks;

using MediatR;

using PRIRONOR.Certificates.EP.Repositories;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Commands.Handlers
{
    public class SetEccentricityPlatformPositionCommandHandler : AsyncRequestHandler<SetEccentricityPlatformPositionCommand>
    {
        private readonly ITestsRepository _testsRepository;

        public SetEccentricityPlatformPositionCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        protected override async Task Handle(SetEccentricityPlatformPositionCommand request, System.Threading.CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var testsModel = await _testsRepository.GetTestsModel(request.TestId.Stage, cancellationToken)
                                                   .ConfigureAwait(false);

            // The stage's eccentricity test must already exist, as created by
            // SetupEccentricityTestCommandHandler, because Eccentricity and Point are used without
            // null checks.
            testsModel.Eccentricity.Point.UpdateReceptor(request.Position);
        }
    }
}
