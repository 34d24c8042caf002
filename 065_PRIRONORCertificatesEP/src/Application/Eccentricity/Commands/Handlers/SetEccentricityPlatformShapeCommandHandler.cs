/*
 * Sets the platform shape of the eccentricity test point for one stage. The handler returns
 * nothing, so failures reach the caller only as exceptions.
 */
using System;
using System.Threading.Tasks;

using MediatR;

using PRIRONOR.Certificates.EP.Repositories;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Commands.Handlers
{
    public class SetEccentricityPlatformShapeCommandHandler : AsyncRequestHandler<SetEccentricityPlatformShapeCommand>
    {
        private readonly ITestsRepository _testsRepository;

        public SetEccentricityPlatformShapeCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }
        protected override async Task Handle(SetEccentricityPlatformShapeCommand request, System.Threading.CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var testsModel = await _testsRepository.GetTestsModel(request.TestId.Stage, cancellationToken)
                                                   .ConfigureAwait(false);

            // The setup command must already have created this stage's eccentricity test, because
            // Eccentricity and Point are dereferenced without checks.
            testsModel.Eccentricity.Point.UpdateShape(request.PlatformShape);
        }
    }
}
