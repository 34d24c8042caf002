/*
 * Gathers the latest date of each kind of performed action and saves them as one
 * PerformedActionDates record. Handle starts seven lookups at once. Two helpers each ask three
 * test repositories per certificate stage and keep the newest date, and three more repositories
 * give the package calibration, maintenance and verification dates directly. Once all of them
 * finish, CreateCandidate copies the results into a candidate and the stored next-calibration
 * values are carried over. The candidate is then validated and written through the
 * performed-action-dates repository, and callers only see success or a validation state.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Contracts;
using AutoMapper;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Commands.CreatePerformedActions
{
    public class CreatePerformedActionsHandler : IRequestHandler<CreatePerformedActionsCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// The first three repositories feed LatestStaticTestDate and the next three feed
        /// LatestDynamicTestDate; the rest each give one date that goes into the candidate
        /// unchanged.
        /// </summary>
        private readonly ISEOITestRepository _sEOITestRepository;
        private readonly IStaticRepeatabilityRepository _staticRepeatabilityRepository;
        private readonly IStaticEccentricityRepository _staticEccentricityRepository;
        private readonly IDynamicEccentricityTestRepository _dynamicEccentricityTestRepository;
        private readonly IDynamicRepeatabilityTestRepository _dynamicRepeatabilityTestRepository;
        private readonly IDynamicReproducibilityTestRepository _dynamicReproducibilityTestRepository;
        private readonly IPreventativeMaintenanceRepository _preventativeMaintenanceRepository;
        private readonly IPerformanceVerificationRepository _performanceVerificationRepository;
        private readonly ITestLoadCalibrationRepository _testLoadCalibrationRepository;
        private readonly IPerformedActionDatesRepository _performedActionDatesRepository;

        /// <summary>
        /// Every dependency is checked here, so a missing registration fails at construction with
        /// ArgumentNullException rather than later inside Handle.
        /// </summary>
        public CreatePerformedActionsHandler(ISEOITestRepository sEOITestRepository,
                                               IStaticRepeatabilityRepository staticRepeatabilityRepository,
                                               IStaticEccentricityRepository staticEccentricityRepository,
                                               IDynamicEccentricityTestRepository dynamicEccentricityTestRepository,
                                               IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository,
                                               IDynamicReproducibilityTestRepository dynamicReproducibilityTestRepository,
                                               IPreventativeMaintenanceRepository preventativeMaintenanceRepository,
                                               IPerformanceVerificationRepository performanceVerificationRepository,
                                               ITestLoadCalibrationRepository testLoadCalibrationRepository,
                                               IPerformedActionDatesRepository performedActionDatesRepository)
        {
            _sEOITestRepository = sEOITestRepository ?? throw new ArgumentNullException(nameof(sEOITestRepository));
            _staticRepeatabilityRepository = staticRepeatabilityRepository ?? throw new ArgumentNullException(nameof(staticRepeatabilityRepository));
            _staticEccentricityRepository = staticEccentricityRepository ?? throw new ArgumentNullException(nameof(staticEccentricityRepository));
            _dynamicEccentricityTestRepository = dynamicEccentricityTestRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
            _dynamicRepeatabilityTestRepository = dynamicRepeatabilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
            _dynamicReproducibilityTestRepository = dynamicReproducibilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicReproducibilityTestRepository));
            _preventativeMaintenanceRepository = preventativeMaintenanceRepository ?? throw new ArgumentNullException(nameof(preventativeMaintenanceRepository));
            _performanceVerificationRepository = performanceVerificationRepository ?? throw new ArgumentNullException(nameof(performanceVerificationRepository));
            _testLoadCalibrationRepository = testLoadCalibrationRepository ?? throw new ArgumentNullException(nameof(testLoadCalibrationRepository));
            _performedActionDatesRepository = performedActionDatesRepository ?? throw new ArgumentNullException(nameof(performedActionDatesRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(CreatePerformedActionsCommand request, CancellationToken cancellationToken)
        {
            // The helpers and repository calls start without being awaited, so all seven lookups
            // overlap, and so do the fifteen repository queries under them. The command carries no
            // data, so every date comes from the repositories.
            var latestAFStaticTest = LatestStaticTestDate(CertificateStage.AsFound, cancellationToken);
            var latestAFdynamicTest = LatestDynamicTestDate(CertificateStage.AsFound, cancellationToken);
            var latestALStaticTest = LatestStaticTestDate(CertificateStage.AsLeft, cancellationToken);
            var latestALdynamicTest = LatestDynamicTestDate(CertificateStage.AsLeft, cancellationToken);
            var pkgCalibrationTask = _testLoadCalibrationRepository.GetLatestTestDateAsync(cancellationToken);
            var pmTask = _preventativeMaintenanceRepository.GetTestDateAsync(cancellationToken);
            var pvTask = _performanceVerificationRepository.GetTestDateAsync(cancellationToken);
            // If any lookup throws, awaiting WhenAll raises that exception before anything is read
            // or saved. After this point every task passed to CreateCandidate has already
            // completed.
            await Task
                .WhenAll(latestAFStaticTest, latestAFdynamicTest, latestALStaticTest, latestALdynamicTest, pkgCalibrationTask, pmTask, pvTask)
                .ConfigureAwait(false);
            // The next calibration the technician set (a date or notes) stays when the dates are gathered again.
            var stored = await _performedActionDatesRepository.GetAsync(cancellationToken).Finally(x => x.IsSuccess ? x.Value : null).ConfigureAwait(false);

            // If the earlier read of the stored record failed, Finally turned it into null, so Tap
            // sets both next-calibration fields to null in that case. Check runs
            // PerformedActionDates.Create and, only if that succeeds, AddOrUpdateAsync. A failure
            // from either becomes the handler's result and skips the steps after it, while success
            // keeps the candidate, which AsUnit then drops.
            return await CreateCandidate(latestAFStaticTest,
                                         latestAFdynamicTest,
                                         latestALStaticTest,
                                         latestALdynamicTest,
                                         pkgCalibrationTask,
                                         pmTask,
                                         pvTask)
                                .Tap(dates => (dates.NextCalibrationDate, dates.NextCalibrationDateNotes) = (stored?.NextCalibrationDate, stored?.NextCalibrationDateNotes))
                                .Check(async dates => await PerformedActionDates.Create(dates)
                                                                .Check(async act => await _performedActionDatesRepository.AddOrUpdateAsync(act, cancellationToken, false, false).ConfigureAwait(false)))
                                .AsUnit().ConfigureAwait(false);
        }

        /// <summary>
        /// Takes tasks instead of values; because Handle awaited them all first, each await here
        /// only reads a finished result. The static and dynamic dates are already the newest across
        /// three tests each. The verification, maintenance and package calibration dates pass
        /// through exactly as the repositories gave them, null included.
        /// </summary>
        private static async Task<Result<PerformedActionsDatesCandidate, IValidationState>> CreateCandidate(Task<DateTimeOffset?> latestAFStaticTest, Task<DateTimeOffset?> latestAFdynamicTest, Task<DateTimeOffset?> latestALStaticTest, Task<DateTimeOffset?> latestALdynamicTest, Task<DateTimeOffset?> pkgCalibrationTask, Task<DateTimeOffset?> pmTask, Task<DateTimeOffset?> pvTask)
        {
            var candidate = new PerformedActionsDatesCandidate
            {
                LatestAsFoundStaticCalibrationDate = await latestAFStaticTest.ConfigureAwait(false),
                LatestAsFoundDynamicCalibrationDate = await latestAFdynamicTest.ConfigureAwait(false),
                LatestAsLeftStaticCalibrationDate = await latestALStaticTest.ConfigureAwait(false),
                LatestAsLeftDynamicCalibrationDate = await latestALdynamicTest.ConfigureAwait(false),
                PerformanceVerificationDate = await pvTask.ConfigureAwait(false),
                PreventativeMaintenanceDate = await pmTask.ConfigureAwait(false),
                LatestPackageCalibrationDate = await pkgCalibrationTask.ConfigureAwait(false),
            };
            // No rule is checked here: the candidate is wrapped with ValidationStateBuilder.Pure,
            // and validation is left to PerformedActionDates.Create in Handle.
            return ValidationStateBuilder.Pure(candidate);
        }

        /// <summary>
        /// Asks the SEOI, static repeatability and static eccentricity repositories for their
        /// latest test date at the given stage, passing the stage by its Name. It returns the
        /// newest of the three.
        /// </summary>
        private async Task<DateTimeOffset?> LatestStaticTestDate(CertificateStage certificateStage, CancellationToken cancellationToken)
        {
            var seoiTestTask = _sEOITestRepository.GetLatestTestDateAsync(certificateStage.Name, cancellationToken);
            var staticRepeatabilityTask = _staticRepeatabilityRepository.GetLatestTestDateAsync(certificateStage.Name, cancellationToken);
            var staticEccentricityTask = _staticEccentricityRepository.GetLatestTestDateAsync(certificateStage.Name, cancellationToken);
            var testTasks = await Task
                .WhenAll(seoiTestTask, staticRepeatabilityTask, staticEccentricityTask)
                .ConfigureAwait(false);

            // LINQ Max over nullable values skips nulls. For example, if SEOI returns null,
            // repeatability a later day and eccentricity an earlier one, the result is the
            // repeatability date. The result is null only when all three are null.
            var latestTests = testTasks?.Max();
            return latestTests;
        }
        /// <summary>
        /// Uses the same pattern as LatestStaticTestDate, but over the dynamic eccentricity,
        /// repeatability and reproducibility repositories.
        /// </summary>
        private async Task<DateTimeOffset?> LatestDynamicTestDate(CertificateStage certificateStage, CancellationToken cancellationToken)
        {
            var dynamicEccentricityTestTask = _dynamicEccentricityTestRepository.GetLatestTestDateAsync(certificateStage.Name, cancellationToken);
            var dynamicRepeatabilityTestTask = _dynamicRepeatabilityTestRepository.GetLatestTestDateAsync(certificateStage.Name, cancellationToken);
            var dynamicReproducibilityTestTask = _dynamicReproducibilityTestRepository.GetLatestTestDateAsync(certificateStage.Name, cancellationToken);
            var testTasks = await Task
                .WhenAll(dynamicEccentricityTestTask, dynamicRepeatabilityTestTask, dynamicReproducibilityTestTask)
                .ConfigureAwait(false);

            // As in the static helper, null dates are ignored, so a stage with no dynamic tests at
            // all yields null rather than a default date.
            var latestTests = testTasks?.Max();
            return latestTests;
        }
    }
}
