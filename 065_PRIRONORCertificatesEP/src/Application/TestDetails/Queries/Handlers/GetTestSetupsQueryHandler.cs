/*
 * Assembles the test setups for one stage through TestSetupsResponseBuilder, deciding which
 * sources feed it. It loads the latest specification data and the certificate model. It then gives
 * the builder the stage, the certificate's stages, the tests and the stage test model. Next it
 * adds spec data or the as-found results as the setup source. When the certificate was imported,
 * it also adds the setups that the import service loads for each of the four test types, before
 * building the response.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Models.Specification;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.EP.Services.AccImport;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Application.TestDetails.Queries.Handlers
{
    public class GetTestSetupsQueryHandler : IRequestHandler<GetTestSetupsQuery, TestSetupsResponse>
    {
        private readonly ISpecDataRepository<EpSpecData> _specDataRepository;
        private readonly ICertificateRepository _certificateRepository;
        private readonly ITypeMapper _typeMapper;
        private readonly IAccImportService _accImportService;

        public GetTestSetupsQueryHandler(ISpecDataRepository<EpSpecData> specDataRepository, ICertificateRepository certificateRepository, ITypeMapper typeMapper, IAccImportService accImportService)
        {
            _specDataRepository = specDataRepository ?? throw new ArgumentNullException(nameof(specDataRepository));
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _accImportService = accImportService ?? throw new ArgumentNullException(nameof(accImportService));
        }

        public async Task<TestSetupsResponse> Handle(GetTestSetupsQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var specData = await _specDataRepository.GetLastSpecificationData(cancellationToken).ConfigureAwait(false);
            var certificateModel = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);

            // The AsFound tests are used only when the request is for AsFound and the certificate
            // actually has an AsFound stage. Otherwise the AsLeft tests are used, so an AsFound
            // request on a certificate with only an as-left stage reads the AsLeft tests.
            var builder = new TestSetupsResponseBuilder(_typeMapper)
                .InStage(request.Stage)
                .WithinStages(certificateModel.CertificateStages)
                .WithTestDetailsModel(certificateModel.Tests)
                .WithTestModel(request.Stage == CertificateStage.AsFound && certificateModel.CertificateStages.HasFlag(CertificateStages.AsFound)
                                   ? certificateModel.Tests.AsFound
                                   : certificateModel.Tests.AsLeft);

            // True when the certificate's stage flags lack AsFound, meaning as-left is the only
            // stage measured.
            var asLeftOnly = !certificateModel.CertificateStages.HasFlag(CertificateStages.AsFound);

            // Spec data is the source for the as-found stage. It is also the source for as-left
            // when no as-found stage exists to take values from.
            if (request.Stage == CertificateStage.AsFound || asLeftOnly)
            {
                builder.WithSpecDataSource(specData.Tests);
            }

            // With both stages present, as-left setups draw on the as-found results instead of
            // spec data. For a request for AsFound or AsLeft, exactly one of these two sources is
            // added.
            if (request.Stage == CertificateStage.AsLeft && !asLeftOnly)
            {
                builder.WithAsFoundSource(certificateModel.Tests.AsFound);
            }

            // Imported setups are loaded only when the tests carry a non-empty imported
            // certificate id. Otherwise the builder uses just the sources added above.
            if (!string.IsNullOrEmpty(certificateModel.Tests.ImportedCertificateId))
            {
                var accSetups = await _accImportService.LoadTestSetups(certificateModel.Tests.ImportedCertificateId, request.Stage, cancellationToken).ConfigureAwait(true);
                builder.WithRepeatabilityTestsFromAcc(accSetups.RepeatabilityTests);
                builder.WithEccentricityTestsFromAcc(accSetups.EccentricityTests);
                builder.WithLinearityTestsFromAcc(accSetups.LinearityTests);
                builder.WithSensitivityTestsFromAcc(accSetups.SensitivityTests);
            }
            
            return builder.Build();
        }
    }
}
