/*
 * Answers the correction-factor-indication query in three steps. It turns the lane and conveyor
 * numbers into a CorrectionFactorIdentity, asks the repository for the indication stored under
 * that identity and the request's Id, and maps the entity to a DTO. The steps are chained with
 * Bind and Map, so a failed identity or a failed lookup returns its validation state and the later
 * steps are skipped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetCorrectionFactorIndication;

public record GetCorrectionFactorIndicationQueryHandler :
    IRequestHandler<GetCorrectionFactorIndicationQuery, Result<CorrectionFactorIndicationDto, IValidationState>>
{
    private readonly ICorrectionFactorRepository _correctionFactorRepository;
    private readonly ITypeMapper<CorrectionFactorIndication, CorrectionFactorIndicationDto> _typeMapper;

    public GetCorrectionFactorIndicationQueryHandler(
        ICorrectionFactorRepository correctionFactorRepository,
        ITypeMapper<CorrectionFactorIndication, CorrectionFactorIndicationDto> typeMapper)
    {
        // Both dependencies are required, so a null argument fails construction instead of
        // surfacing later inside Handle.
        _correctionFactorRepository = correctionFactorRepository ?? throw new ArgumentNullException(nameof(correctionFactorRepository));
        _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
    }

    public async Task<Result<CorrectionFactorIndicationDto, IValidationState>> Handle(
        GetCorrectionFactorIndicationQuery request,
        CancellationToken cancellationToken) =>
        await ValidationStateBuilder
            .Pure(request ?? throw new ArgumentNullException(nameof(request)))
            .Bind(req => CorrectionFactorIdentity
                .Create(req.LaneNumber, req.ConveyorNumber)
                .Bind(id => _correctionFactorRepository.GetCorrectionFactorIndication(id, request.Id, cancellationToken))
                .Map(cf => _typeMapper.Map(cf!)))
            .ConfigureAwait(false);
}
