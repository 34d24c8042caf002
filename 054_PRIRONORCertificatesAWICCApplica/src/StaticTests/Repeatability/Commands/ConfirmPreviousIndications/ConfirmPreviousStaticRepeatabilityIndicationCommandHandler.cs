/*
 * Confirms the previous indications of a static repeatability test and saves the test. Handle
 * builds the test id from the request's stage, lane, conveyor and range number, loads the test and
 * asks the aggregate to confirm previous indications for the given indication id. It then persists
 * the test, and any failure stops the chain and is returned as a failed Result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.ConfirmPreviousIndications
{
    /// <summary>
    /// Handler para confirmar las indicaciones previas de una prueba de repetitividad estática
    /// </summary>
    public class ConfirmPreviousStaticRepeatabilityIndicationCommandHandler : IRequestHandler<ConfirmPreviousStaticRepeatabilityIndicationCommand, Result<Unit, IValidationState>>
    {
        private readonly IStaticRepeatabilityRepository _repository;

        public ConfirmPreviousStaticRepeatabilityIndicationCommandHandler(IStaticRepeatabilityRepository repository)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        }

        /// <summary>
        /// Returns the task without awaiting it. A null request throws at once, while a missing
        /// test or a rejected confirmation yields a failed Result and nothing is saved.
        /// </summary>
        public Task<Result<Unit, IValidationState>> Handle(ConfirmPreviousStaticRepeatabilityIndicationCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            return CertificateStage.Create(request.State.Stage)
                .Bind(stage => StaticRepeatabilityTestId.Create(stage, request.State.LaneNumber, request.State.ConveyorNumber, request.RangeNo))
                .Bind(testId => _repository.GetAsync(testId, cancellationToken))
                .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                .Check(test => test.ConfirmPreviousIndications(request.IndicationId))
                .Check(c => _repository.AddOrUpdateElementAsync(c, cancellationToken, false))
                .AsUnit();
        }
    }
}
