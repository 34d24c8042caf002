/*
 * Answers the calibration-info query by chaining CSharpFunctionalExtensions results: the
 * certificate is loaded and its calibration remarks kept, then a device test summary is built, and
 * both go into one response. The summary path loads test progress and lets the summary service
 * turn all tests into per-component summaries. It then maps each summary to a DTO by looking up
 * either the coulometer board or a system device. Every step is chained with Map or Bind, so the
 * first failing result stops the chain and becomes the handler's result, and later repositories
 * are not queried.
 */
using PRIRONOR.Certificates.TCC.Domain.Certificate;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ReadModels;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Specifications;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Services;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Repositories;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Repositories;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Titrators.Certificate.Dtos;
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using System.Linq;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using System.Threading;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.Certificate.Dtos;

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Queries
{
    public class GetCalibrationInfoQueryHandler : IRequestHandler<GetCalibrationInfoQuery, Result<GetCalibrationInfoResponse, IValidationState>>
    {
        private readonly ICertificateRepository _certRepository;
        private readonly ITestProgressSummaryService _testProgressSummaryService;
        private readonly ISpecificationFactory _specificationFactory;
        private readonly ITestProgressRepository _testProgressRepository;
        private readonly ICoulometerBoardRepository _coulometerBoardRepository;
        private readonly ISystemDevicesRepository _devicesRepository;


        /// <summary>
        /// Each dependency goes through ThrowIfNull, and the value it returns is stored in the
        /// matching readonly field.
        /// </summary>
        public GetCalibrationInfoQueryHandler(ICertificateRepository certRepository,
            ITestProgressRepository testProgressRepository,
            ITestProgressSummaryService testProgressSummaryService,
            ISpecificationFactory specificationFactory,
            ICoulometerBoardRepository coulometerBoardRepository,
            ISystemDevicesRepository devicesRepository
        )
        {
            _certRepository = certRepository.ThrowIfNull(nameof(certRepository));
            _testProgressSummaryService = testProgressSummaryService.ThrowIfNull(nameof(testProgressSummaryService));
            _specificationFactory = specificationFactory.ThrowIfNull(nameof(specificationFactory));
            _testProgressRepository = testProgressRepository.ThrowIfNull(nameof(testProgressRepository));
            _coulometerBoardRepository = coulometerBoardRepository.ThrowIfNull(nameof(coulometerBoardRepository));
            _devicesRepository = devicesRepository.ThrowIfNull(nameof(devicesRepository));
        }

        public async Task<Result<GetCalibrationInfoResponse, IValidationState>> Handle(
            GetCalibrationInfoQuery request,
            CancellationToken cancellationToken)
        {
            // The query carries nothing this handler reads; it is only checked here, and all data
            // comes from the repositories.
            request.ThrowIfNull(nameof(request));

            // The certificate is fetched first, and Bind runs the summary lookup only when that
            // fetch succeeded, so a missing certificate returns its failure without touching test
            // progress or devices. RemarksMaxLength from the candidate specification is sent with
            // the remarks so the caller gets the allowed length.
            return await (await _certRepository.GetAsync(cancellationToken).ConfigureAwait(false))
                .Map(cert => cert.CalibrationInfo)
                .Bind(async calibrationInfo =>
                    (await GetSummary(cancellationToken))
                        .Map(summary => new GetCalibrationInfoResponse(
                            summary,
                            new RemarksDto(
                                new Lockable<string>(calibrationInfo.Remarks),
                                CalibrationInfoCandidateSpecification.RemarksMaxLength)))
                        ).ConfigureAwait(false);
        }

        private async Task<Result<DeviceTestsCertificationInfoDto, IValidationState>> GetSummary(
            CancellationToken cancellationToken)
        {
            return await _testProgressRepository.GetAsync(cancellationToken)
                .Bind(testProgress => _testProgressSummaryService.GetSummary(new CreateTestProgressSummaryCandidate(testProgress.GetAllTests()), _specificationFactory))
                .Bind(async summary => {
                    // Select starts one lookup per component summary and WhenAll waits for all of
                    // them, so board and device repository calls can overlap; the results keep the
                    // order of TestSummaries.
                    var validationResults = await Task.WhenAll(summary.TestSummaries.Select(ts => MapTestSummary(ts, cancellationToken))).ConfigureAwait(false);

                    // Map runs only when the combined result is a success, turning the collected
                    // DTOs into a read-only collection and keeping the summary's
                    // NextCertificationDate.
                    return validationResults.Aggregate().Map(tests => new DeviceTestsCertificationInfoDto(
                        tests.ToReadOnlyCollection(),
                        summary.NextCertificationDate));
                }).ConfigureAwait(false);
        }


        /// <summary>
        /// The coulometer board has its own repository; every other component type is fetched from
        /// system devices by its ComponentId.
        /// </summary>
        Task<Result<DeviceTestSummaryDto, IValidationState>> MapTestSummary(ComponentTestSummaryReadModel source, CancellationToken cancellationToken) =>
            (source.ComponentType == ComponentType.CoulometerBoard) ?
                MapCoulometerBoard(source, cancellationToken) :
                MapSystemDevice(source, cancellationToken)
            ;

        /// <summary>
        /// The board is fetched without an id, so the source's ComponentId is not used: the id
        /// comes from the stored board and the name is the aggregate's fixed UsedEquipmentName. The
        /// as-found and as-left dates come from the summary.
        /// </summary>
        Task<Result<DeviceTestSummaryDto, IValidationState>> MapCoulometerBoard(ComponentTestSummaryReadModel source, CancellationToken cancellationToken) =>
             _coulometerBoardRepository
                .GetAsync(cancellationToken)
                .Map(dto => new DeviceTestSummaryDto(
                    dto.Id.Value,
                    source.ComponentType,
                    PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Aggregates.CoulometerBoardAggregate.UsedEquipmentName,
                    new AsFoundCertificationDto(source.AsFoundCertificationDate.ToLockable()),
                    new AsLeftCertificationDto(source.AsLeftCertificationDate.ToLockable()
                )
                ));


        /// <summary>
        /// A failed device lookup becomes this component's failure result, which GetSummary then
        /// folds into the combined result.
        /// </summary>
        Task<Result<DeviceTestSummaryDto, IValidationState>> MapSystemDevice(ComponentTestSummaryReadModel source, CancellationToken cancellationToken) =>
             _devicesRepository
                .GetAsync(source.ComponentId.Value, cancellationToken)
                .Map(dto => new DeviceTestSummaryDto(
                    dto.Id.Value,
                    source.ComponentType,
                    dto.ModelName,
                    new AsFoundCertificationDto(source.AsFoundCertificationDate.ToLockable()),
                    new AsLeftCertificationDto(source.AsLeftCertificationDate.ToLockable()
                )
                ));
    }
}
