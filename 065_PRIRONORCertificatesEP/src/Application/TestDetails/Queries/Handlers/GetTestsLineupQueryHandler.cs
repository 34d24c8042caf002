/*
 * Reports which of the four test types are selected for the certificate. It reads the
 * SelectedTests flags from the stored tests and turns each flag into its own boolean on the
 * lineup.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Application.TestDetails.Queries.Handlers
{
    public class GetTestsLineupQueryHandler : IRequestHandler<GetTestsLineupQuery, EpTestsLineup>
    {
        private readonly ICertificateRepository _certificateRepository;

        public GetTestsLineupQueryHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<EpTestsLineup> Handle(GetTestsLineupQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // SelectedTests is a flags value, and each HasFlag check below is independent. Any
            // combination can therefore be reported, including none at all.
            var tests = (await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false)).Tests.SelectedTests;

            return new EpTestsLineup
            {
                Repeatability = tests.HasFlag(TestTypes.Repeatability),
                Eccentricity = tests.HasFlag(TestTypes.Eccentricity),
                Linearity = tests.HasFlag(TestTypes.Linearity),
                Sensitivity = tests.HasFlag(TestTypes.Sensitivity)
            };
        }
    }
}
