/*
 * Replaces the test load of one linearity or sensitivity test point with the load value, the
 * weights used and the reason taken from the audited candidate. The stage's tests model is loaded,
 * and the point is found the same way as for readings. For the linearity test it is found by point
 * id; for the sensitivity test, by test id and the id of its single point. No match throws a
 * DomainModelException; otherwise an empty success result is returned. A separate validator in
 * this folder checks the same candidate through a specification.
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
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Commands.Handlers
{
    public class SetLinearityPointTestLoadCommandHanler :
        IRequestHandler<SetLinearityTestPointTestLoadCommand<AuditableLinearityTestPointTestLoadCandidate>, Result<Unit, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        private readonly IWeighingDeviceRepository _deviceRepository;

        public SetLinearityPointTestLoadCommandHanler(ITestsRepository testsRepository, IWeighingDeviceRepository deviceRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetLinearityTestPointTestLoadCommand<AuditableLinearityTestPointTestLoadCandidate> request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var tests = await _testsRepository
                .GetTestsModel(request.TestLoad.PointId.TestId.Stage, cancellationToken)
                .ConfigureAwait(false);

            var device = await _deviceRepository
                .GetDeviceModel(cancellationToken)
                .ConfigureAwait(false);

            // Matched on test id only. The point id then selects the entry in Points.
            if (tests.Linearity != null && tests.Linearity.TestId == request.TestLoad.PointId.TestId)
            {
                // request.TestLoad is the candidate, its TestLoad is the load with its weights,
                // and the inner TestLoad is the value whose OriginalValue is stored.
                tests.Linearity.Points[request.TestLoad.PointId].UpdateLoad(
                    request.TestLoad.TestLoad.TestLoad.OriginalValue,
                    request.TestLoad.TestLoad.UsedWeights, 
                    request.TestLoad.Reason);
            }
            else
            if (tests.Sensitivity != null && tests.Sensitivity.TestId == request.TestLoad.PointId.TestId && tests.Sensitivity.Point.PointId == request.TestLoad.PointId)
            {
                // The sensitivity test holds a single point, so its id is compared rather than
                // used as an index.
                tests.Sensitivity.Point.UpdateLoad(
                    request.TestLoad.TestLoad.TestLoad.OriginalValue, 
                    request.TestLoad.TestLoad.UsedWeights,
                    request.TestLoad.Reason);
            }
            else
            {
                throw new DomainModelException($"Couldn't find test with Id {request.TestLoad.PointId}");
            }

            return ValidationStateBuilder.Pure();
        }
    }
}
