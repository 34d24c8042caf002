/*
 * Answers a parameterless MediatR query by loading method-selection certificate remarks from a
 * repository and mapping them to a DTO. Handle rejects a null request, then awaits GetAsync;
 * CSharpFunctionalExtensions' Map runs the type mapper only on a successful result, so a failing
 * IValidationState passes through unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.CreateMethodSelectionsCertificateRemarks;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetMathodSelectionCertificateRemarks;

public sealed record GetMethodSelectionCertificateRemarksHandler : IRequestHandler<GetMethodSelectionCertificateRemarksQuery, Result<MethodSelectionCertificateRemarksDto, IValidationState>>
{
    private readonly IMethodSelectionsCertificateRemarksRepository _methodSelectionsCertificateRemarks;
    private readonly ITypeMapper _typeMapper;
    
    public GetMethodSelectionCertificateRemarksHandler(IMethodSelectionsCertificateRemarksRepository methodSelectionsCertificateRemarks, ITypeMapper typeMapper)
    {
        // Both dependencies are checked at construction, so Handle can use them without null
        // checks.
        _methodSelectionsCertificateRemarks = methodSelectionsCertificateRemarks ?? throw new ArgumentNullException(nameof(methodSelectionsCertificateRemarks));
        _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
    }
    
    public async Task<Result<MethodSelectionCertificateRemarksDto, IValidationState>> Handle(GetMethodSelectionCertificateRemarksQuery request, CancellationToken cancellationToken)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // The query carries no filter, so the repository call needs only the cancellation token.
        return await _methodSelectionsCertificateRemarks.GetAsync(cancellationToken)
            .Map(methodSelection => _typeMapper.Map<MethodSelectionCertificateRemarks, MethodSelectionCertificateRemarksDto>(methodSelection))
            .ConfigureAwait(false);
    }
}
