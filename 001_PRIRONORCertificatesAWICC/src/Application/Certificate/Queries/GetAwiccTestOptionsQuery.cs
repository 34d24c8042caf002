/*
 * Parameterless query whose DTO returns the same two fields, stages and the uncertainty flag, that
 * SetAwiccTestOptionsCommand sets.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Certificate.Queries
{
    public class GetAwiccTestOptionsQuery : IRequest<AwiccCertificateTestOptionsDto>
    {
    }

    public class AwiccCertificateTestOptionsDto
    {
        public CertificateStages Stages { get; set; }

        public bool IncludeUncertaintyInUse { get; set; }
    }
}
