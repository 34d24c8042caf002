/*
 * Applies a previous-indication-range change, chosen by the request's indication id, to a dynamic
 * eccentricity test. The request's stage and location fields become a test id, the test is loaded,
 * the change is made through the indication service, and the test is saved. The steps are chained
 * results, so each runs only after the one before it succeeded, and the first validation failure
 * is returned unchanged.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SetPreviousIndicationRange
{
    public class SetPreviousDynamicEccentricityIndicationRangeCommandHandler : IRequestHandler<SetPreviousDynamicEccentricityIndicationRangeCommand, Result<Unit, IValidationState>>
    {
        private readonly IDynamicEccentricityTestRepository _eccentricityTestRepository;
        private readonly IAWIIndicationService _indicationService;

        public SetPreviousDynamicEccentricityIndicationRangeCommandHandler(IDynamicEccentricityTestRepository dynamicEccentricityTestRepository, IAWIIndicationService indicationService)
        {
            _eccentricityTestRepository = dynamicEccentricityTestRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
        }

        public Task<Result<Unit, IValidationState>> Handle(SetPreviousDynamicEccentricityIndicationRangeCommand request, CancellationToken cancellationToken)
        {
            // A null request is a programming error and throws, unlike bad field values, which
            // come back as a failed result.
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The stage is validated on its own first because the test id is built from the
            // validated stage; AsUnit drops the saved test, so callers only learn of success or
            // the error.
            return CertificateStage.Create(request.Stage)
                .Bind(stage => CertificateTestId.Create(stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber))
                .Bind(testId => _eccentricityTestRepository.GetAsync(testId, cancellationToken)
                                                           .Check(test => test.SetPreviousIndicationRange(request.IndicationId, _indicationService))
                                                           .Check(test => _eccentricityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, true))
                                                           .AsUnit());

        }
    }
}
