/*
 * Handles the command that confirms earlier indications of a dynamic eccentricity test. It
 * validates the stage, builds the test id from stage, article, lane and conveyor, loads the test,
 * calls ConfirmPreviousIndications with the request's IndicationId and saves the test. Unlike the
 * single-indication handler, it reads no setup data and dispatches no domain events.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.ConfirmPrevious
{
    using CSharpFunctionalExtensions;
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.Shared;
    using PRIRONOR.Certificates.Shared.Repositories;
    using NorreRo.Common.Domain.Common.ValueObjects;
    using System;
    using System.Threading.Tasks;

    public class ConfirmPreviousDynamicEccentricityIndicationCommandHandler
        : IRequestHandler<ConfirmPreviousDynamicEccentricityIndicationCommand, Result<Unit, IValidationState>>
    {
        private readonly IDynamicEccentricityTestRepository _eccentricityRepository;

        public ConfirmPreviousDynamicEccentricityIndicationCommandHandler(
            IDynamicEccentricityTestRepository eccentricityRepository)
        {
            _eccentricityRepository = eccentricityRepository
                ?? throw new ArgumentNullException(nameof(eccentricityRepository));
        }

        /// <summary>
        /// The Result chain's task is returned directly, without async. Any failed step
        /// short-circuits the rest, so the test is saved only when ConfirmPreviousIndications
        /// succeeds, and AsUnit leaves only success or the validation state.
        /// </summary>
        public Task<Result<Unit, IValidationState>> Handle(
            ConfirmPreviousDynamicEccentricityIndicationCommand request,
            System.Threading.CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            return CertificateStage
                .Create(request.Stage)
                .Bind((stage) => CertificateTestId.Create(
                    stage,
                    request.ArticleId,
                    request.LaneNumber,
                    request.ConveyorNumber))
                .Bind((testId) => _eccentricityRepository.GetAsync(testId, cancellationToken))
                .Check((test) => test.ConfirmPreviousIndications(request.IndicationId))
                .Check((c) => _eccentricityRepository.AddOrUpdateElementAsync(c, cancellationToken))
                .AsUnit();
        }
    }
}
