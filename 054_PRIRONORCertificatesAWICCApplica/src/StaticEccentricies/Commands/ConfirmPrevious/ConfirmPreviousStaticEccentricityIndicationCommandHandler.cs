/*
 * Runs the test's ConfirmPreviousIndications step for the command's indication id and saves the
 * test, returning Unit or the first validation failure. The test id is built from the command's
 * stage, lane and conveyor numbers, as in the indication handler, but here no results are
 * recalculated and no audit events are dispatched.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using NorreRo.Common.Domain.Common.ValueObjects;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.ConfirmPrevious
{
    public class ConfirmPreviousStaticEccentricityIndicationCommandHandler : IRequestHandler<ConfirmPreviousStaticEccentricityIndicationCommand, Result<Unit, IValidationState>>
    {
        private readonly IStaticEccentricityRepository _testRepository;

        public ConfirmPreviousStaticEccentricityIndicationCommandHandler(IStaticEccentricityRepository testRepository)
        {
            _testRepository = testRepository ?? throw new ArgumentNullException(nameof(testRepository));
        }

        /// <summary>
        /// Not async: the Result chain itself yields the Task. A failed confirmation skips the
        /// save, and the save passes false as its third argument where the confirm-indication
        /// handler passes true.
        /// </summary>
        public Task<Result<Unit, IValidationState>> Handle(ConfirmPreviousStaticEccentricityIndicationCommand request, CancellationToken cancellationToken)
        {
            if (request == default(ConfirmPreviousStaticEccentricityIndicationCommand))
            {
                throw new ArgumentNullException(nameof(request));
            }

            return CertificateStage.Create(request.State.Stage)
                .Bind(stage => StaticTestId.Create(stage, request.State.LaneNumber, request.State.ConveyorNumber))
                .Bind(testId => _testRepository.GetAsync(testId, cancellationToken))
                .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                .Check(test => test.ConfirmPreviousIndications(request.IndicationId))
                .Check(c => _testRepository.AddOrUpdateElementAsync(c, cancellationToken, false))
                .AsUnit();
        }
    }
}
