/*
 * Parameterless query for the current AWICC services and tolerance settings; the result DTO
 * carries UseExternalScale in addition to the three fields the set command accepts.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.Certificate.Queries
{
    public class GetAwiccServicesAndTolerancesQuery : IRequest<AwiccServicesAndTolerancesDto>
    {
    }

    public class AwiccServicesAndTolerancesDto
    {
        public bool UseExternalScale { get; set; }

        public AwiccServices Services { get; set; }

        public AwiccStandardTolerance StandardTolerance { get; set; }

        public bool UseCustomTolerance { get; set; }
    }
}
