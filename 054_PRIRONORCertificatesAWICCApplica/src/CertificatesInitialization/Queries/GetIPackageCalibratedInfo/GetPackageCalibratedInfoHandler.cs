/*
 * Answers a MediatR query with whether any test load calibration record exists, by asking the
 * injected repository and passing false as the fallback to ValueOr.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetIPackageCalibratedInfo
{
    public record GetPackageCalibratedInfoHandler : IRequestHandler<GetPackageCalibratedInfoQuery, bool>
    {
        private readonly ITestLoadCalibrationRepository _testLoadCalibrationRepository;

        public GetPackageCalibratedInfoHandler(ITestLoadCalibrationRepository testLoadCalibrationRepository)
        {
            // Rejects a null repository at construction, so Handle needs no null check of its own.
            _testLoadCalibrationRepository = testLoadCalibrationRepository ?? throw new ArgumentNullException(nameof(testLoadCalibrationRepository));
        }

        public async Task<bool> Handle(GetPackageCalibratedInfoQuery request, CancellationToken cancellationToken)
        {
            // The request carries no data and is not read; ConfigureAwait(false) lets the await
            // resume without the caller's context.
            return (await _testLoadCalibrationRepository.AnyExistsAsync(cancellationToken).ConfigureAwait(false))
                .ValueOr(() => false);
        }
    }
}
