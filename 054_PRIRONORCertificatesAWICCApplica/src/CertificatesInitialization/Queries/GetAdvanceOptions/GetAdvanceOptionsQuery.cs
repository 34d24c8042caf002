using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetAdvanceOptions;

/// <summary>
/// Provides a query class with information about the request to obtain available advancement options.
/// </summary>
public sealed record GetAdvanceOptionsQuery : IRequest<AdvanceOptionsResult>
{
}
