/*
 * Sets up the test-progress aggregate for the current certificate when the repository holds none,
 * and otherwise dispatches the events of the stored one. Handle loads the aggregate. Only on the
 * creation branch does CreateTestProgressAggregate read the certificate,
 * CreateTestProgressCandidate turn the system devices (plus a coulometer board for a coulometric
 * certificate) into grouped test candidates, and TestProgressAggregate.Create build the aggregate
 * from them. A new aggregate is then added to the repository, its events are dispatched and
 * temporary storage is updated, strictly in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Titrators.TestProgress.Commands;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.Certificate;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Repositories;
using PRIRONOR.Certificates.TCC.Domain.Extensions;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;
using PRIRONOR.Certificates.TCC.Domain.TestProgress;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Repositories;

namespace PRIRONOR.Certificates.TCC.Application.TestProgress.Commands
{
    public class CreateTestProgressContextCommandHandler : IRequestHandler<CreateTestProgressContextCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;
        private readonly ISystemDevicesRepository _devicesRepository;
        private readonly ITestProgressRepository _testProgressRepository;
        private readonly IDomainEventDispatcher _eventDispatcher;
        /// <summary>
        /// Turns the flat list of component candidates into test group candidates.
        /// </summary>
        private readonly IDeviceTestCandidateFactory _testCandidatesFactory;
        private readonly ITemporaryStorageUpdateService _temporaryStorageService;
        /// <summary>
        /// Read only when the certificate is in coulometric mode.
        /// </summary>
        private readonly ICoulometerBoardRepository _coulometerBoardRepository;
        /// <summary>
        /// Passed on to TestProgressAggregate.Create; the handler itself reads no time.
        /// </summary>
        private readonly IMachineTimeProvider _timeProvider;

        public CreateTestProgressContextCommandHandler(ICertificateRepository certificateRepository,
                                                       ISystemDevicesRepository devicesRepository,
                                                       ITestProgressRepository testProgressRepository,
                                                       IDomainEventDispatcher eventDispatcher,
                                                       IDeviceTestCandidateFactory testCandidatesFactory,
                                                       ITemporaryStorageUpdateService temporaryStorageService,
                                                       ICoulometerBoardRepository coulometerBoardRepository,
                                                       IMachineTimeProvider timeProvider)
        {
            _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
            _devicesRepository = devicesRepository.ThrowIfNull(nameof(devicesRepository));
            _testProgressRepository = testProgressRepository.ThrowIfNull(nameof(testProgressRepository));
            _eventDispatcher = eventDispatcher.ThrowIfNull(nameof(eventDispatcher));
            _testCandidatesFactory = testCandidatesFactory.ThrowIfNull(nameof(testCandidatesFactory));
            _temporaryStorageService = temporaryStorageService.ThrowIfNull(nameof(temporaryStorageService));
            _coulometerBoardRepository = coulometerBoardRepository.ThrowIfNull(nameof(coulometerBoardRepository));
            _timeProvider = timeProvider.ThrowIfNull(nameof(timeProvider));
        }

        /// <summary>
        /// The request is only checked for null and none of its properties are read, so the outcome
        /// depends solely on what the repositories hold.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(CreateTestProgressContextCommand request,
                                                                 CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // CheckIf runs the creation chain only when the IsNull predicate holds for the loaded
            // value. A failure anywhere in that chain fails the whole result, while on success the
            // originally loaded value passes through unchanged. That is why the later TapIf with
            // IsNotNull does not fire for a freshly created aggregate, so its events are
            // dispatched once, inside the creation chain. Adding comes first, so a rejected add
            // skips both dispatching and the storage update.
            return await _testProgressRepository
                        .TryGetAsync(cancellationToken)
                        .CheckIf(NorreRo.Common.Domain.Titrators.Extensions.ValidationStateBuilder.IsNull,
                                 _ => CreateTestProgressAggregate(cancellationToken)
                                     .Check(testAgg => _testProgressRepository.AddAsync(testAgg, cancellationToken))
                                     .Tap(testAgg => testAgg.DispatchEvents(_eventDispatcher, cancellationToken))
                                     .Tap(agg => _temporaryStorageService.UpdateStorage(agg, cancellationToken)))
                        .TapIf(NorreRo.Common.Domain.Titrators.Extensions.ValidationStateBuilder.IsNotNull,
                               agg => agg.DispatchEvents(_eventDispatcher, cancellationToken))
                        .AsUnit()
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Reads the certificate and feeds it through candidate creation into
        /// TestProgressAggregate.Create together with the time provider. Bind short-circuits, so a
        /// failed certificate lookup or candidate step returns that failure without calling Create.
        /// </summary>
        private async Task<Result<TestProgressAggregate, IValidationState>> CreateTestProgressAggregate(
        CancellationToken cancellationToken)
        {
            return await _certificateRepository
                        .GetAsync(cancellationToken)
                        .Bind(certAgg => CreateTestProgressCandidate(certAgg, cancellationToken))
                        .Bind(candidate => TestProgressAggregate.Create(candidate, _timeProvider))
                        .ConfigureAwait(false);
        }


        /// <summary>
        /// The devices are materialised with ToList so the coulometer step can append to that same
        /// list instance before the next Select hands it to the factory. The grouping sees the
        /// board only because TapIf runs first. For any mode other than Coulometric the list holds
        /// device candidates alone. The resulting groups are paired with the certificate's Id.
        /// </summary>
        private async Task<Result<CreateTestProgressCandidate, IValidationState>> CreateTestProgressCandidate(
            TccCertificateAggregate certAggregate, CancellationToken cancellationToken)
        {

            // Candidates come from the system's devices plus, in a coulometric certificate, an optional coulometer board. They
            // are grouped by each device's test selection.
            return await _devicesRepository.GetAllAsync(cancellationToken)
                                           .Select(devices => devices.ToTestCandidates().ToList())
                                           .TapIf(certAggregate.CertificateMode == TitratorCertificateMode.Coulometric,
                                                  componentCandidates => AddCoulometerBoardTestIfExists(componentCandidates, cancellationToken))
                                           .Select(candidates => _testCandidatesFactory.CreateTestGroupCandidates(
                                                candidates))
                                           .Select(
                                                testGroupCandidates =>
                                                    new CreateTestProgressCandidate(certAggregate.Id, testGroupCandidates))
                                           .ConfigureAwait(false);
        }

        /// <summary>
        /// Appends at most one candidate to the caller's list, mutating it in place. When the
        /// IsNotNull predicate does not hold for the loaded board, the list is left as it was.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> AddCoulometerBoardTestIfExists(
            List<ComponentCandidate> testCandidates, CancellationToken cancellationToken)
        {
            // The board candidate takes its id and SkipAsFound from the stored board and the
            // shared CoulometerBoardAggregate.ComponentType, and it always sets both stroke-length
            // flags to false.
            return await _coulometerBoardRepository
                        .TryGetAsync(cancellationToken)
                        .TapIf(NorreRo.Common.Domain.Titrators.Extensions.ValidationStateBuilder.IsNotNull,
                               coulometerBoard => testCandidates.Add(
                                   new ComponentCandidate(
                                       ComponentId: coulometerBoard.Id,
                                       ComponentType: CoulometerBoardAggregate.ComponentType,
                                       SkipAsFound: coulometerBoard.TestSelection.SkipAsFound,
                                       UseStrokeLength40: false,
                                       UseStrokeLength65: false)))
                        .AsUnit()
                        .ConfigureAwait(false);
        }
    }
}
