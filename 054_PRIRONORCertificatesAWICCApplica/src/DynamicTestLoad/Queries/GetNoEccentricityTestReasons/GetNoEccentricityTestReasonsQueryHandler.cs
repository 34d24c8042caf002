/*
 * Builds the list of remarks offered when no eccentricity test is done. Every reason name in
 * NoEccentricityTestReason.Reasons is wrapped in a Lockable. The project setting
 * DisableFixedAndOpenRemarks drives both one reason's flag and the flag on the returned DTO.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetNoEccentricityTestReasons
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using Dtos;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValueObjects;
    using PRIRONOR.Certificates.Shared.Types;
    using System.Linq;

    public class GetNoEccentricityTestReasonsQueryHandler : IRequestHandler<GetNoEccentricityTestReasonsQuery, ArticleCertificateRemarksDataDto>
    {
        private readonly IAwiccProjectSettings _accProjectSettings;

        public GetNoEccentricityTestReasonsQueryHandler(IAwiccProjectSettings accProjectSettings)
        {
            _accProjectSettings = accProjectSettings;
        }

        public Task<ArticleCertificateRemarksDataDto> Handle(GetNoEccentricityTestReasonsQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The Lockable flag is true only for the Other reason, and only while
            // DisableFixedAndOpenRemarks is set. Every other reason gets false. The list keeps the
            // order of Reasons.
            var reasons = NoEccentricityTestReason.Reasons
                .Select(x => new Lockable<string>(x.Name, x == NoEccentricityTestReason.Other && _accProjectSettings.DisableFixedAndOpenRemarks)).ToList();

            return Task.FromResult(new ArticleCertificateRemarksDataDto(reasons, _accProjectSettings.DisableFixedAndOpenRemarks));
        }
    }
}
