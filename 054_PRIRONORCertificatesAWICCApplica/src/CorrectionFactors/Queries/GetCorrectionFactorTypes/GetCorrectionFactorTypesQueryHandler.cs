/*
 * Answers that request by loading the certificate from the repository, taking its device's
 * automatic weighing type, asking CorrectionFactor which types that weighing type allows, and
 * returning their names. The steps are chained on a Result, so a failed load skips the later maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetCorrectionFactorTypes;

public sealed class GetCorrectionFactorTypesQueryHandler
    : IRequestHandler<GetCorrectionFactorTypesQuery, IReadOnlyCollection<string>>
{
    private readonly ICertificateRepository _certificate;

    public GetCorrectionFactorTypesQueryHandler(ICertificateRepository certificate)
    {
        _certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
    }

    public Task<IReadOnlyCollection<string>> Handle(GetCorrectionFactorTypesQuery request, CancellationToken cancellationToken)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        return _certificate.GetAsync(cancellationToken)
            .Map(certificate => certificate.Device.AutomaticWeighingType)
            .Map(awiType => CorrectionFactor.EvaluateAvailableTypes(awiType))
            .Map(types => types.Select(x => x.Name).ToArray())
            .Finally(result => (IReadOnlyCollection<string>)(result.IsSuccess ? result.Value : Array.Empty<string>()));
    }
}
