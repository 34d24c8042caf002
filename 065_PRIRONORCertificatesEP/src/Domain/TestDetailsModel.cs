/*
 * Tracks the test plan of one certificate across its AsFound and AsLeft stages and publishes each
 * accepted change as a dispatched event. Callers pick the test types and any source certificate
 * for imported setups, then set up the first stage, and set up the second once all AsFound tests
 * are done. Each stage setup validates its input, releases the old stage model through the
 * resolver and resolves a new one dated with the machine time. It then raises StageInitialized and
 * dispatches the setups mapped to DTOs. Once either stage model exists, the test types and the
 * import source are frozen, and display-mode changes are accepted only while the certificate is in
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup;
using PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup;
using PRIRONOR.Certificates.EP.Domain.Services;
using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.EP.Domain.Validators;
using PRIRONOR.Certificates.EP.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceData;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Events;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Events;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;
using DeviceDisplayMode = PRIRONOR.Certificates.Shared.Domain.WeighingDeviceData.DeviceDisplayMode;

namespace PRIRONOR.Certificates.EP.Domain
{
    /// <summary>
    /// Instances are created only through the internal constructor, which wires the display mode
    /// and weight sets before any stage exists.
    /// </summary>
    public class TestDetailsModel
    {
        /// <summary>
        /// Owning certificate: its CertificateStages flags decide whether an AsFound stage exists,
        /// and its State decides whether display-mode changes are accepted.
        /// </summary>
        private readonly EpCertificateModel _certModel;
        /// <summary>
        /// Carries the events this model publishes and is also handed to each resolved stage model;
        /// the weight sets get the separate domain dispatcher instead.
        /// </summary>
        private readonly IAnyEventDispatcher _dispatcher;
        /// <summary>
        /// Creates stage models and releases the ones they replace; in each setup the old stage's
        /// RepeatabilityTests are released before the stage model itself.
        /// </summary>
        private readonly IDomainModelResolver _modelResolver;
        private readonly IImportedCertificateIdValidator _importedCertificateIdValidator;
        private readonly IModelValidator _validator;
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Supplies the calibration date given to each newly resolved stage model.
        /// </summary>
        private readonly IMachineTimeProvider _timeProvider;

        /// <summary>
        /// Records a sensitivity adjustment made before the AsFound tests. It is allowed only when
        /// the certificate includes the AsFound stage and before that stage is set up. The null
        /// check comes after both stage checks, so null input on a wrong stage reports the stage
        /// error.
        /// </summary>
        public void SetPriorAsFoundAdjustment(SensitivityAdjustmentModel asFoundAdjustment)
        {
            if (!_certModel.CertificateStages.HasFlag(CertificateStages.AsFound))
                throw new DomainModelException("Cannot set sensitivity adjustment prior to As Found if As found is skipped");

            if (AsFound != null)
                throw new DomainModelException("Cannot set sensitivity adjustment after As Found tests were initiated");

            PriorAsFoundAdjustment = asFoundAdjustment ?? throw new ArgumentNullException(nameof(asFoundAdjustment));
            // The event is mapped from the stored model, so it carries exactly the assigned
            // adjustment.
            _dispatcher.Dispatch(_mapper.Map<SensitivityAdjustmentModel, PriorAsFoundSensitivityAdjustmentSetEvent>(PriorAsFoundAdjustment));
        }

        /// <summary>
        /// Built in the constructor; SetImportedCertificateId may clear its imported sets.
        /// </summary>
        public CertificateWeightSets AvailableWeightSets { get; }

        /// <summary>
        /// Sets up the AsLeft stage after a completed AsFound stage and reuses the SelectedTests
        /// chosen for the first stage, so the types cannot change here. The setups go through the
        /// same validators as the first stage with the stage fixed to AsLeft, which lets AsLeft
        /// setups reference AsFound tests by Id.
        /// </summary>
        public void SetSecondStageTestsToPerform(IEnumerable<IRepeatabilityTestSetupInfo> repeatability, IEccentricityTestSetupInfo eccentricity, ILinearityTestSetupInfo linearity, ISensitivityTestSetupInfo sensitivity)
        {
            if (AsFound == null)
                throw new DomainModelException("As Found tests were not initiated");

            if (!AsFound.AllTestsDone())
                throw new DomainModelException("As Found tests are not finished");

            // Rejects certificates without an AsFound stage, where the first stage setup already
            // built AsLeft and there is no second stage.
            if (!_certModel.CertificateStages.HasFlag(CertificateStages.AsFound) || SelectedTests == TestTypes.None)
                throw new DomainModelException("First stage setup must be called instead");

            // Reuses the sequence when it is already an array, copies it otherwise, and treats
            // null as no repeatability points.
            var repeatabilityArray = repeatability as IRepeatabilityTestSetupInfo[] ?? repeatability?.ToArray() ?? Array.Empty<IRepeatabilityTestSetupInfo>();
            const CertificateStage stage = CertificateStage.AsLeft;

            RepeatabilitySetupValidation(SelectedTests, repeatabilityArray, stage);
            EccentricitySetupValidation(SelectedTests, eccentricity, stage);
            LinearityOrSensitivitySetupValidation(SelectedTests, linearity, sensitivity, stage);

            // Validation runs before this check, so invalid input reports its validation error
            // even when AsLeft has running tests. An AsLeft model with no test done yet may still
            // be replaced.
            if (AsLeft != null && AsLeft.AnyTestDone)
                throw new DomainModelException("As Left tests were already initiated");

            // With no previous AsLeft, both release calls receive null.
            _modelResolver.ReleaseModel(AsLeft?.RepeatabilityTests);
            _modelResolver.ReleaseModel(AsLeft);

            AsLeft = _modelResolver.ResolveTestsModel(stage, SelectedTests, _timeProvider.GetCurrentDateTime(), repeatabilityArray, eccentricity, linearity, sensitivity, _dispatcher);
            // Raised before the event is dispatched, so handlers already see the new AsLeft
            // assigned.
            StageInitialized?.Invoke(this, new ValueChangedEventArgs<CertificateStage>(stage));

            _dispatcher.Dispatch(new SecondStageTestsToPerformSetEvent
            {
                TestsToPerform = SelectedTests,
                StageCalibrationDate = AsLeft.CalibrationDate,
                Repeatability = repeatabilityArray.Select(r => r is IRepeatabilityImportedTestSetupInfo iir ? _mapper.Map<IRepeatabilityImportedTestSetupInfo, RepeatabilityTestSetupDto>(iir) : _mapper.Map<IRepeatabilityTestSetupInfo, RepeatabilityTestSetupDto>(r)).ToArray(),
                Eccentricity = eccentricity is IEccentricityImportedTestSetupInfo iie ? _mapper.Map<IEccentricityImportedTestSetupInfo, EccentricityTestSetupDto>(iie) : _mapper.Map<IEccentricityTestSetupInfo, EccentricityTestSetupDto>(eccentricity),
                Linearity = linearity is ILinearityImportedTestSetupInfo iil ? _mapper.Map<ILinearityImportedTestSetupInfo, LinearityTestSetupDto>(iil) : _mapper.Map<ILinearityTestSetupInfo, LinearityTestSetupDto>(linearity),
                Sensitivity = sensitivity is ISensitivityImportedTestSetupInfo iis ? _mapper.Map<ISensitivityImportedTestSetupInfo, SensitivityTestSetupDto>(iis) : _mapper.Map<ISensitivityTestSetupInfo, SensitivityTestSetupDto>(sensitivity)
            });
        }

        /// <summary>
        /// Changes the planned test types while no stage exists. Validation runs first, so an
        /// invalid combination throws even after stage setup. An unchanged value returns without
        /// dispatching.
        /// </summary>
        public void ChangeSelectedTests(TestTypes testTypes)
        {
            TestTypesValidation(testTypes);
            if (AsFound != null || AsLeft != null)
                throw new DomainValidationException("Test types cannot be changed after stage initialization.");
            if (testTypes == SelectedTests)
                return;
            SelectedTests = testTypes;
            _dispatcher.Dispatch(new TestTypesChangedEvent { TestsToPerform = SelectedTests });
        }

        /// <summary>
        /// Sets up the first stage: AsFound when the certificate includes it, otherwise AsLeft
        /// directly. All three setup validators and the import check run before any model is
        /// touched.
        /// </summary>
        public void SetFirstStageTestsToPerform(TestTypes testTypes, IEnumerable<IRepeatabilityTestSetupInfo> repeatability, IEccentricityTestSetupInfo eccentricity, ILinearityTestSetupInfo linearity, ISensitivityTestSetupInfo sensitivity)
        {
            // Null repeatability becomes an empty array, but RepeatabilitySetupValidation still
            // requires the Repeatability flag.
            var repeatabilityArray = repeatability == null ? Array.Empty<IRepeatabilityTestSetupInfo>() : repeatability.ToArray();
            TestTypesValidation(testTypes);
            var stage = _certModel.CertificateStages.HasFlag(CertificateStages.AsFound) ? CertificateStage.AsFound : CertificateStage.AsLeft;

            RepeatabilitySetupValidation(testTypes, repeatabilityArray, stage);
            EccentricitySetupValidation(testTypes, eccentricity, stage);
            LinearityOrSensitivitySetupValidation(testTypes, linearity, sensitivity, stage);

            // Collects the distinct source certificate ids of all imported setups. The as casts
            // give null for single setups that are not imported, and the Where drops them.
            // Example: repeatability and linearity both imported from one certificate give one id.
            // Adding an eccentricity imported from another certificate gives two, and the call
            // throws.
            var importIds = repeatabilityArray.OfType<IImportedTestSetupInfo>()
                .Union(new[] { eccentricity as IImportedTestSetupInfo })
                .Union(new[] { linearity as IImportedTestSetupInfo })
                .Union(new[] { sensitivity as IImportedTestSetupInfo })
                .Where(x => x != null)
                .Select(x => x.CertificateId)
                .Distinct()
                .ToArray();
            if (importIds.Length > 1)
                throw new DomainValidationException("Cannot import from multiple certificates");

            // Imported setups are accepted only when SetImportedCertificateId has set the same
            // source. With no imported setups, the id is not checked.
            if (importIds.Length == 1)
            {
                if (string.IsNullOrEmpty(ImportedCertificateId))
                    throw new DomainValidationException("Tests can not be imported. Imported certificate Id was not set");
                if (importIds[0] != ImportedCertificateId)
                    throw new DomainValidationException($"Tests can only be imported from {ImportedCertificateId}");
            }

            // No AsFound stage: this setup builds AsLeft, which may be rebuilt until one of its
            // tests is done.
            if (!_certModel.CertificateStages.HasFlag(CertificateStages.AsFound))
            {
                if (AsFound != null)
                    throw new DomainModelException("As Found is already initialized though not part of current stage setup");

                if (AsLeft != null && AsLeft.AnyTestDone)
                    throw new DomainModelException("As Left tests were already initiated");

                // SelectedTests is assigned only after the stage checks, so a refused setup keeps
                // the selection of the running stage.
                SelectedTests = testTypes;
                _modelResolver.ReleaseModel(AsLeft?.RepeatabilityTests);
                _modelResolver.ReleaseModel(AsLeft);

                AsLeft = _modelResolver.ResolveTestsModel(CertificateStage.AsLeft, SelectedTests, _timeProvider.GetCurrentDateTime(), repeatabilityArray, eccentricity, linearity, sensitivity, _dispatcher);
                StageInitialized?.Invoke(this, new ValueChangedEventArgs<CertificateStage>(CertificateStage.AsLeft));
            }
            else
            {
                // With AsFound included, AsFound may be rebuilt until its first test is done;
                // AsLeft is not touched here.
                if (AsFound != null && AsFound.AnyTestDone)
                    throw new DomainModelException("As Found tests were already initiated");

                SelectedTests = testTypes;
                _modelResolver.ReleaseModel(AsFound?.RepeatabilityTests);
                _modelResolver.ReleaseModel(AsFound);

                AsFound = _modelResolver.ResolveTestsModel(CertificateStage.AsFound, SelectedTests, _timeProvider.GetCurrentDateTime(), repeatabilityArray, eccentricity, linearity, sensitivity, _dispatcher);
                StageInitialized?.Invoke(this, new ValueChangedEventArgs<CertificateStage>(CertificateStage.AsFound));
            }

            // Sent after the stage model is resolved, so it can carry that model's calibration
            // date.
            _dispatcher.Dispatch(new FirstStageTestsToPerformSetEvent
            {
                SkipAsFound = !_certModel.CertificateStages.HasFlag(CertificateStages.AsFound),
                StageCalibrationDate = AsFound?.CalibrationDate ?? AsLeft.CalibrationDate,
                TestsToPerform = SelectedTests,
                Repeatability = repeatabilityArray.Select(r => r is IRepeatabilityImportedTestSetupInfo iir ? _mapper.Map<IRepeatabilityImportedTestSetupInfo, RepeatabilityTestSetupDto>(iir) : _mapper.Map<IRepeatabilityTestSetupInfo, RepeatabilityTestSetupDto>(r)).ToArray(),
                Eccentricity = eccentricity is IEccentricityImportedTestSetupInfo iie ? _mapper.Map<IEccentricityImportedTestSetupInfo, EccentricityTestSetupDto>(iie) : _mapper.Map<IEccentricityTestSetupInfo, EccentricityTestSetupDto>(eccentricity),
                Linearity = linearity is ILinearityImportedTestSetupInfo iil ? _mapper.Map<ILinearityImportedTestSetupInfo, LinearityTestSetupDto>(iil) : _mapper.Map<ILinearityTestSetupInfo, LinearityTestSetupDto>(linearity),
                Sensitivity = sensitivity is ISensitivityImportedTestSetupInfo iis ? _mapper.Map<ISensitivityImportedTestSetupInfo, SensitivityTestSetupDto>(iis) : _mapper.Map<ISensitivityTestSetupInfo, SensitivityTestSetupDto>(sensitivity)
            });
        }

        /// <summary>
        /// Enforces the allowed test type combinations: Repeatability is required, plus at least
        /// one of Linearity, Eccentricity or Sensitivity, but never Linearity with Sensitivity.
        /// Example: Repeatability|Eccentricity passes, Repeatability alone fails the accuracy
        /// check, and Repeatability|Linearity|Sensitivity fails the last check.
        /// </summary>
        private static void TestTypesValidation(TestTypes testTypes)
        {
            if (testTypes == TestTypes.None)
                throw new DomainValidationException("Test type cannot be empty");

            if (!testTypes.HasFlag(TestTypes.Repeatability))
                throw new DomainValidationException("Test types must contain repeatability");

            if ((testTypes & (TestTypes.Linearity | TestTypes.Eccentricity | TestTypes.Sensitivity)) == TestTypes.None)
                throw new DomainValidationException("Test types must contain accuracy test");

            if (testTypes.HasFlag(TestTypes.Linearity) && testTypes.HasFlag(TestTypes.Sensitivity))
                throw new DomainValidationException("Cannot have Linearity and sensitivity test");
        }

        /// <summary>
        /// Applies the per-setup source rule to each item; a null sequence and null items are
        /// skipped.
        /// </summary>
        private void CheckGeneralSetupValidation(IEnumerable<ITestSetupInfo> setup, CertificateStage stage)
        {
            if (setup == null)
                return;

            foreach (var setupInfo in setup)
                CheckGeneralSetupValidation(setupInfo, stage);
        }

        /// <summary>
        /// Source rules per stage: an AsFound stage takes no AsFound-sourced setup. An AsLeft stage
        /// takes AsFound-sourced setups only when AsFound exists, and Spec-sourced setups only when
        /// it does not. Any other source passes, and any other stage throws.
        /// </summary>
        private void CheckGeneralSetupValidation(ITestSetupInfo setup, CertificateStage stage)
        {
            if (setup == null)
                return;

            switch (stage)
            {
                case CertificateStage.AsFound:
                    if (setup.Source == TestSource.AsFound)
                        throw new DomainValidationException("Cannot add AsFound source tests to AsFound stage");
                    break;
                case CertificateStage.AsLeft:
                    if (setup.Source == TestSource.Spec && AsFound != null)
                        throw new DomainValidationException("Cannot add linearity Spec source tests to AsLeft stage if AsFound is available");
                    if (setup.Source == TestSource.AsFound && AsFound == null)
                        throw new DomainValidationException("Cannot add linearity AsFound source tests to AsLeft stage if AsFound is not available");
                    break;
                default:
                    throw new DomainValidationException($"Unsupported stage {stage} for linearity");
            }
        }

        /// <summary>
        /// Validates the linearity and sensitivity setups together. A linearity setup is allowed
        /// under either the Linearity or the Sensitivity flag, while a sensitivity setup needs the
        /// Sensitivity flag itself. When both setups are null, this check passes whatever the flags
        /// are.
        /// </summary>
        private void LinearityOrSensitivitySetupValidation(TestTypes testTypes, ILinearityTestSetupInfo linearity, ISensitivityTestSetupInfo sensitivity, CertificateStage stage)
        {
            // Needed because the second stage calls this without running TestTypesValidation.
            if (testTypes.HasFlag(TestTypes.Linearity) && testTypes.HasFlag(TestTypes.Sensitivity))
                throw new DomainValidationException("If linearity is selected, sensitivity is already included");

            if (linearity == null && sensitivity == null)
                return;

            if (linearity != null)
            {
                CheckGeneralSetupValidation(linearity, stage);

                if ((testTypes & (TestTypes.Linearity | TestTypes.Sensitivity)) == TestTypes.None)
                    throw new DomainValidationException("Linearity or sensitivity must be set if linearity setup is set");
                if (linearity.Type != TestType.Linearity)
                    throw new DomainValidationException($"Linearity setup is of incorrect type {linearity.Type}");
                if (linearity.Points.Count < 2)
                    throw new DomainValidationException("Linearity setup contains only one point");

                // Runs after CheckGeneralSetupValidation, which has already thrown for an
                // AsFound-sourced setup when AsFound is null, so AsFound can be dereferenced here.
                // An AsFound-sourced setup must match the AsFound linearity test by Id.
                if (stage == CertificateStage.AsLeft)
                {
                    if (linearity.Source == TestSource.AsFound && AsFound.Linearity == null)
                        throw new DomainValidationException("Cannot add linearity AsFound source, tests must have corresponding test in AsLeft stage");
                    if (linearity.Source == TestSource.AsFound && AsFound.Linearity.TestId.Id != linearity.Id)
                        throw new DomainValidationException("Cannot add linearity AsFound source, tests must have corresponding test in AsLeft stage");
                }
            }

            if (sensitivity != null)
            {
                CheckGeneralSetupValidation(sensitivity, stage);

                if (!testTypes.HasFlag(TestTypes.Sensitivity))
                    throw new DomainValidationException("Sensitivity setup is not allowed when Sensitivity is not set to be performed");
                if (sensitivity.Type != TestType.Sensitivity)
                    throw new DomainValidationException($"Sensitivity setup is of incorrect type {sensitivity.Type}");
                if (sensitivity.Point == null)
                    throw new DomainValidationException("Sensitivity setup must contain one point");

                // Relies on the same earlier source check as linearity; an AsFound-sourced setup
                // must match the AsFound sensitivity test by Id.
                if (stage == CertificateStage.AsLeft)
                {
                    if (sensitivity.Source == TestSource.AsFound && AsFound.Sensitivity == null)
                        throw new DomainValidationException("Cannot add sensitivity AsFound source, tests must have corresponding test in AsLeft stage");
                    if (sensitivity.Source == TestSource.AsFound && AsFound.Sensitivity.TestId.Id != sensitivity.Id)
                        throw new DomainValidationException("Cannot add sensitivity AsFound source, tests must have corresponding test in AsLeft stage");
                }
            }
        }

        /// <summary>
        /// The eccentricity setup is optional; when given, it needs the Eccentricity flag and type.
        /// The AsLeft check relies on the earlier source check for a non-null AsFound.
        /// </summary>
        private void EccentricitySetupValidation(TestTypes testTypes, IEccentricityTestSetupInfo eccentricity, CertificateStage stage)
        {
            if (eccentricity == null)
                return;

            if (!testTypes.HasFlag(TestTypes.Eccentricity))
                throw new DomainValidationException("Eccentricity setup is not allowed when Eccentricity is not set to be performed");
            if (eccentricity.Type != TestType.Eccentricity)
                throw new DomainValidationException($"Eccentricity setup is of incorrect type {eccentricity.Type}");

            CheckGeneralSetupValidation(eccentricity, stage);

            if (stage == CertificateStage.AsLeft)
            {
                if (eccentricity.Source == TestSource.AsFound && AsFound.Eccentricity == null)
                    throw new DomainValidationException("Cannot add eccentricity AsFound source, tests must have corresponding test in AsLeft stage");
                if (eccentricity.Source == TestSource.AsFound && AsFound.Eccentricity.TestId.Id != eccentricity.Id)
                    throw new DomainValidationException("Cannot add eccentricity AsFound source tests must have corresponding test in AsLeft stage");
            }
        }

        /// <summary>
        /// The Repeatability flag is checked before the empty case, so it is required even without
        /// points. For AsLeft, each AsFound-sourced point must match the Id of a key in the AsFound
        /// repeatability tests. Points must come in non-decreasing load order, and equal loads
        /// pass. Example: loads 10, 20, 15 throw at 15, while 10, 10, 20 pass.
        /// </summary>
        private void RepeatabilitySetupValidation(TestTypes testTypes, IRepeatabilityTestSetupInfo[] repeatability, CertificateStage stage)
        {
            if (!testTypes.HasFlag(TestTypes.Repeatability))
                throw new DomainValidationException("Repeatability test is mandatory");

            if (repeatability == null || repeatability.Length == 0)
                return;

            CheckGeneralSetupValidation(repeatability, stage);

            if (stage == CertificateStage.AsLeft)
            {
                if (repeatability.Any(r => r.Source == TestSource.AsFound && !AsFound.RepeatabilityTests.Any(rt => rt.Key.Id == r.Id)))
                    throw new DomainValidationException("Cannot add repeatability AsFound source tests must have corresponding test in AsLeft stage");
            }

            IRepeatabilityTestSetupInfo prevSetup = null;
            foreach (var current in repeatability)
            {
                if (prevSetup != null && current.Point.Load < prevSetup.Point.Load)
                    throw new DomainValidationException($"Repeatability point of {current.Point.Load} value is in incorrect order, after point {prevSetup.Point.Load} with higher value");
                prevSetup = current;
            }
        }

        /// <summary>
        /// Sets, or clears with null, the certificate whose tests may be imported, and only before
        /// any stage exists. It returns false without side effects when the id is unchanged. The
        /// validator runs before assignment, so if it throws the old id stays, and null skips
        /// validation. By default imported weight sets are cleared before the event is dispatched.
        /// </summary>
        public async Task<bool> SetImportedCertificateId(string certificateId, bool clearImportedWeightSets = true, CancellationToken cancellationToken = default)
        {
            if (AsFound != null || AsLeft != null)
                throw new DomainValidationException("Test import cannot be changed after stage initialization");

            if (certificateId == ImportedCertificateId)
                return false;

            if (certificateId != null)
                await _importedCertificateIdValidator.Validate(certificateId, cancellationToken).ConfigureAwait(false);

            ImportedCertificateId = certificateId;

            if (clearImportedWeightSets)
                await AvailableWeightSets.ClearImportedWeightSets(cancellationToken).ConfigureAwait(true);

            await _dispatcher.DispatchAsync(new ImportedCertificateIdSetEvent {ImportedCertificateId = ImportedCertificateId}, cancellationToken).ConfigureAwait(true);

            return true;
        }

        /// <summary>
        /// Raised with the stage whose model was just resolved by a first- or second-stage setup.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<CertificateStage>> StageInitialized;

        /// <summary>
        /// Compared with the CertificateId of imported setups in SetFirstStageTestsToPerform.
        /// </summary>
        public string ImportedCertificateId { get; private set; }
        public WeighingDeviceDisplayModeModel DisplayMode { get; }
        public SensitivityAdjustmentModel PriorAsFoundAdjustment { get; private set; }
        /// <summary>
        /// Null until the first stage setup on a certificate that includes AsFound; it stays null
        /// otherwise.
        /// </summary>
        public TestsModel AsFound { get; private set; }
        /// <summary>
        /// Built by the first stage setup when AsFound is skipped, otherwise by the second stage
        /// setup.
        /// </summary>
        public TestsModel AsLeft { get; private set; }
        /// <summary>
        /// Returns the model of the given stage, which is null for a stage not yet set up; any
        /// other stage value throws NotSupportedException.
        /// </summary>
        public TestsModel this[CertificateStage stage]
        {
            get
            {
                switch (stage)
                {
                    case CertificateStage.AsFound:
                        return AsFound;
                    case CertificateStage.AsLeft:
                        return AsLeft;
                    default:
                        throw new NotSupportedException("Not supported certificate stage");
                }
            }
        }
        /// <summary>
        /// The default satisfies TestTypesValidation. Only ChangeSelectedTests and
        /// SetFirstStageTestsToPerform change it.
        /// </summary>
        public TestTypes SelectedTests { get; private set; } = TestTypes.Repeatability | TestTypes.Sensitivity;


        /// <summary>
        /// Each dependency except domainDispatcher is null-checked; domainDispatcher is passed
        /// straight to the weight sets.
        /// </summary>
        internal TestDetailsModel(EpCertificateModel certModel, IAnyEventDispatcher dispatcher, IDomainEventDispatcher domainDispatcher, IDomainModelResolver modelResolver, IImportedCertificateIdValidator importedCertificateIdValidator, IModelValidator validator, ITypeMapper mapper, IMachineTimeProvider timeProvider)
        {
            _certModel = certModel ?? throw new ArgumentNullException(nameof(certModel));
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _modelResolver = modelResolver ?? throw new ArgumentNullException(nameof(modelResolver));
            _importedCertificateIdValidator = importedCertificateIdValidator ?? throw new ArgumentNullException(nameof(importedCertificateIdValidator));
            _validator = validator ?? throw new ArgumentNullException(nameof(validator));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));

            // Starts in Normal mode and publishes it once at construction; that dispatch goes
            // directly through the dispatcher, not the handlers, so it does not depend on the
            // certificate state.
            DisplayMode = new WeighingDeviceDisplayModeModel(DeviceDisplayMode.Normal, null, true);
            DisplayMode.DisplayModeChanging += DisplayModeChanging;
            DisplayMode.DisplayModeChanged += DisplayModeChanged;
            _dispatcher.Dispatch(_mapper.Map<WeighingDeviceDisplayModeModel, WeighingDisplayModeChangedEvent>(DisplayMode));

            AvailableWeightSets = new CertificateWeightSets(domainDispatcher, _mapper);
        }

        /// <summary>
        /// Rechecks the certificate state on the changed notification, then publishes the current
        /// DisplayMode.
        /// </summary>
        private void DisplayModeChanged(object sender, ValueChangedEventArgs<DisplayModeArgs> e)
        {
            if (_certModel.State != CertificateState.InProgress)
                throw new DomainModelException($"Certificate cannot be modified in {_certModel.State} state");
            _dispatcher.Dispatch(_mapper.Map<WeighingDeviceDisplayModeModel, WeighingDisplayModeChangedEvent>(DisplayMode));
        }

        /// <summary>
        /// Throws for a pending display-mode change while the certificate is not in progress.
        /// </summary>
        private void DisplayModeChanging(object sender, ValueChangingEventArgs<DisplayModeArgs> e)
        {
            if (_certModel.State != CertificateState.InProgress)
                throw new DomainModelException($"Certificate cannot be modified in {_certModel.State} state");
        }
    }
}
