namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetNoEccentricityTestReasons
{
    using MediatR;
    using Dtos;

    /// <summary>
    /// Asks for the reasons a technician may give for skipping the eccentricity test.
    /// </summary>
    public sealed record GetNoEccentricityTestReasonsQuery : IRequest<ArticleCertificateRemarksDataDto>;
}
