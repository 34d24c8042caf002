/*
 * Sets the previous indication range on a stored static test. The handler builds a certificate
 * stage and a static test id from the request's progress state, loads that test and applies the
 * indication change through the indication service. It then saves the test. The steps are chained
 * as Results, so the first failing step's validation state is returned and none of the later steps
 * run. On success the test value is discarded and only Unit is returned.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetPreviousIndicationRange;

public class SetPreviousSEOIIndicationRangeCommandHandler : IRequestHandler<SetPreviousSEOIIndicationRangeCommand, Result<Unit, IValidationState>>
{
    private ISEOITestRepository _sEOITestRepository;
    private IAWIIndicationService _indicationsService;

    public SetPreviousSEOIIndicationRangeCommandHandler(ISEOITestRepository sEOITestRepository, IAWIIndicationService indicationService)
    {
        _sEOITestRepository = sEOITestRepository ?? throw new ArgumentNullException(nameof(sEOITestRepository));
        _indicationsService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
    }

    public Task<Result<Unit, IValidationState>> Handle(SetPreviousSEOIIndicationRangeCommand request, CancellationToken cancellationToken)
    {
        if (request is null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // Check runs its step for its result only and passes the same test on, so the save
        // receives the instance that SetPreviousIndicationRange just changed. A failed change
        // stops the chain before the save.
        return CertificateStage.Create(request.State.Stage)
            .Bind(stage => StaticTestId.Create(stage, request.State.LaneNumber, request.State.ConveyorNumber))
            .Bind(testId =>
                _sEOITestRepository.GetAsync(testId, cancellationToken)
                    .Check(test => test.SetPreviousIndicationRange(request.IndicationId, _indicationsService))
                    .Check(test => _sEOITestRepository.AddOrUpdateElementAsync(test, cancellationToken, true)))
            .AsUnit();
    }
}
