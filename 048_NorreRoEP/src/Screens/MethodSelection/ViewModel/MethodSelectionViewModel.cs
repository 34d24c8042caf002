/*
 * Backs the wizard step where the user picks which calibration tests to run and which prepared
 * test setup each one uses. Init reads the stage set through SetStage, loads the device unit and
 * the available setups through the mediator, wraps each setup in a view model from the factory and
 * applies default selections. The four test switches and each setup's Selected property share
 * change handlers that re-derive defaults and a no-source warning. Accept detaches those handlers
 * and sends the chosen tests as one command unless nothing changed. Dispose detaches them and
 * returns the setup view models to the factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Common.Domain.Extensions;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.EP.Workflow;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NotificationSeverity = PRIRONOR.WPF.MVVM.NotificationSeverity;

namespace NorreRo.EP.Screens.MethodSelection.ViewModel
{
    public sealed class MethodSelectionViewModel : HubValidableWizardViewModel, IStagedWizardViewModel
    {
        private readonly IMediator _mediator;
        private readonly MethodSelectionTranslations _translations;
        private readonly ITestMethodViewModelFactory _testMethodViewModelFactory;

        private readonly IWorkflowStateHook _workflowStateHook;
        /// <summary>
        /// Kept from Init because default selection and Accept read back its ExecuteTest flags,
        /// Initialized flag, maximum repeatability count and the raw setups that get sent.
        /// </summary>
        private TestSetupsResponse _testSetupsResponse;
        private MassUnitOfMeasure _unitOfMeasure;

        public IReadOnlyList<ITestMethodViewModel> TestSetups { get; private set; }

        /// <summary>
        /// Holds the same view models as TestSetups, keyed by test type. A type with no setups has
        /// no key, which SelectDefaultTestSetups checks with TryGetValue.
        /// </summary>
        private IDictionary<TestType, IReadOnlyCollection<ITestMethodViewModel>> GroupedTestSetups { get; set; }
        public IChangeableString CalibrationModeName { get; private set; }

        public MassUnitOfMeasure UnitOfMeasure
        {
            get => _unitOfMeasure;
            private set
            {
                _unitOfMeasure = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// False until Init has mapped setups, and also false if the response held none. Init
        /// raises this change once the setups are in place.
        /// </summary>
        public bool ImportedTestsAvailable => TestSetups != null && TestSetups.Any();

        #region ViewModel properties
        /// <summary>
        /// True when the stage passed to SetStage is AsFound. It picks the stage in every TestId
        /// and in the command, and chooses the translated mode name.
        /// </summary>
        private ViewModelProperty<bool> AsFound { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.TrackChanges);

        public ViewModelProperty<bool> RepeatabilityTest { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.TrackChanges);

        public ViewModelProperty<bool> EccentricityTest { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.TrackChanges);

        public ViewModelProperty<bool> LinearityTest { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.TrackChanges);

        public ViewModelProperty<bool> SensitivityTest { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.TrackChanges);

        /// <summary>
        /// Set by EvaluateTestSourceChange. ConfigureNotifiables attaches a warning rule to it.
        /// </summary>
        private ViewModelProperty<bool> PerformedTestWithNoSourceDetected { get; } = new ViewModelProperty<bool>(false, ViewModelPropertyOptions.TrackChanges);

        #endregion

        public MethodSelectionViewModel(ILogger logger,
        IMediator mediator,
        MethodSelectionTranslations translations,
        ITestMethodViewModelFactory testMethodViewModelFactory,
        IWorkflowStateHook workflowStateHook)
        : base(logger, translations)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _testMethodViewModelFactory = testMethodViewModelFactory ?? throw new ArgumentNullException(nameof(testMethodViewModelFactory));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
        }

        /// <summary>
        /// SetStage has to be called first, because Stage decides AsFound and is sent with the
        /// setups query.
        /// </summary>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            AsFound.InitialPopulate(Stage == CertificateStage.AsFound);
            var unitOfMeasureResult = await _mediator.Send(new GetWeighingDeviceUnitOfMeasureQuery(),cancellationToken).ConfigureAwait(true);
            UnitOfMeasure = unitOfMeasureResult.Value;

            CalibrationModeName = ChangeableString.Create(_translations, x => AsFound.Value ? x.AsFound : x.AsLeft);
            var state = _workflowStateHook.GetState<EpWorkflowState>();
            var query = new GetTestSetupsQuery
            {
                Stage = Stage
            };

            var setups = await _mediator.Send(query, cancellationToken).ConfigureAwait(true);

            _testSetupsResponse = setups;
            MapTestSetups();
            // Repeatability setups go first. GroupBy keeps the other types in the order each first
            // appears and keeps the order inside each group, so the rest stay clustered by type.
            var orderedCalTest = TestSetups.Where(x => x.TestType == TestType.Repeatability).ToList();
            var orderedNonCalTest = TestSetups.Where(x => x.TestType != TestType.Repeatability)
                .GroupBy(x => x.TestType)
                .SelectMany(x => x)
                .ToList();

            TestSetups = orderedCalTest.Concat(orderedNonCalTest).ToList();
            // Built after the reordering so each group's list follows the final display order.
            // This matters because default selection picks the first item of a group.
            GroupedTestSetups = TestSetups.GroupBy(x => x.TestType).ToDictionary(x => x.Key, y => (IReadOnlyCollection<ITestMethodViewModel>)y.ToList().AsReadOnly());

            // Notification rules and switch defaults are set only once setups exist, because
            // InitOptions immediately reads GroupedTestSetups and TestSetups.
            ConfigureNotifiables();
            InitOptions();
            RaisePropertyChanged(nameof(ImportedTestsAvailable));
        }

        private void ConfigureNotifiables()
        {
            // Each rule is given the condition x => !x and a warning text. The linearity rule's
            // text concerns the largest linearity test point, and the other rule's text concerns a
            // test with no source chosen.
            LinearityTest.NotifyMust(x => !x, ChangeableString.Create(_translations, t => t.LargestTestPointOfLinearity), NotificationSeverity.Warning);
            AddNotifiables(LinearityTest);
            PerformedTestWithNoSourceDetected.NotifyMust(x => !x, ChangeableString.Create(_translations, t => t.NoTestSourceFound), NotificationSeverity.Warning);
            AddNotifiables(PerformedTestWithNoSourceDetected);
        }

        /// <summary>
        /// Releases any previous setup view models and detaches their handler before building new
        /// ones, so a rebuilt list leaves no stale subscriptions. In each Lockable, the value says
        /// whether the setup was among the saved selections and the lock comes from the setup's
        /// Locked flag.
        /// </summary>
        private void MapTestSetups()
        {
            TestSetups?.ForEach(x =>
            {
                x.Selected.AfterChange -= TestSourceChanged;
                _testMethodViewModelFactory.Release(x);
            });
            // The point values passed depend on the type. Repeatability gets load, tare and
            // smallest net weight, sensitivity gets load and tare, eccentricity gets load only,
            // and linearity gets none.
            TestSetups =
                _testSetupsResponse.Repeatability.AvailableTests.Select(x => _testMethodViewModelFactory.Create(
                        x.Value.Source,
                        x.Value.Point.TestLoad.TestLoad,
                        x.Value.Point.Tare,
                        x.Value.Point.SmallestNetWeight,
                        TestType.Repeatability,
                        new Lockable<bool>(_testSetupsResponse.Repeatability.SelectedTests != null && _testSetupsResponse.Repeatability.SelectedTests.Any(t => t.Id == x.Value.Id), x.Locked),
                        TestId.Create(x.Value.Id, AsFound.Value ? CertificateStage.AsFound : CertificateStage.AsLeft).Value))
                    .Union(_testSetupsResponse.Eccentricity.AvailableTests.Select(x => _testMethodViewModelFactory.Create(
                        x.Value.Source,
                        x.Value.Point.TestLoad.TestLoad,
                        null,
                        null,
                        TestType.Eccentricity,
                        new Lockable<bool>(_testSetupsResponse.Eccentricity.SelectedTest != null && _testSetupsResponse.Eccentricity.SelectedTest.Id == x.Value.Id, x.Locked),
                        TestId.Create(x.Value.Id, AsFound.Value ? CertificateStage.AsFound : CertificateStage.AsLeft).Value)))
                    .Union(_testSetupsResponse.Linearity.AvailableTests.Select(x => _testMethodViewModelFactory.Create(
                        x.Value.Source,
                        null,
                        null,
                        null,
                        TestType.Linearity,
                        new Lockable<bool>(_testSetupsResponse.Linearity.SelectedTest != null && _testSetupsResponse.Linearity.SelectedTest.Id == x.Value.Id, x.Locked),
                        TestId.Create(x.Value.Id, AsFound.Value ? CertificateStage.AsFound : CertificateStage.AsLeft).Value)))
                    .Union(_testSetupsResponse.Sensitivity.AvailableTests.Select(x => _testMethodViewModelFactory.Create(
                        x.Value.Source,
                        x.Value.Point.TestLoad.TestLoad,
                        x.Value.Point.Tare,
                        null,
                        TestType.Sensitivity,
                        new Lockable<bool>(_testSetupsResponse.Sensitivity.SelectedTest != null && _testSetupsResponse.Sensitivity.SelectedTest.Id == x.Value.Id, x.Locked),
                        TestId.Create(x.Value.Id, AsFound.Value ? CertificateStage.AsFound : CertificateStage.AsLeft).Value)))
                    .ToList();
        }

        /// <summary>
        /// The switches take the saved ExecuteTest flags before their handlers are attached, so
        /// populating them does not rerun defaults. SelectDefaultTestSetups then runs once in
        /// initial mode.
        /// </summary>
        private void InitOptions()
        {

            RepeatabilityTest.InitialPopulate(_testSetupsResponse.Repeatability.ExecuteTest);
            RepeatabilityTest.AfterChange += TestsToPerformChanged;
            RepeatabilityTest.AfterChange += TestSourceChanged;
            EccentricityTest.InitialPopulate(_testSetupsResponse.Eccentricity.ExecuteTest);
            EccentricityTest.AfterChange += TestsToPerformChanged;
            EccentricityTest.AfterChange += TestSourceChanged;
            LinearityTest.InitialPopulate(_testSetupsResponse.Linearity.ExecuteTest);
            LinearityTest.AfterChange += TestsToPerformChanged;
            LinearityTest.AfterChange += TestSourceChanged;
            SensitivityTest.InitialPopulate(_testSetupsResponse.Sensitivity.ExecuteTest);
            SensitivityTest.AfterChange += TestsToPerformChanged;
            SensitivityTest.AfterChange += TestSourceChanged;
            // This handler is attached after the switches are populated, so the first defaults
            // below already notify the no-source check; most of them are set without events, so
            // the check is taken again once all are in.
            TestSetups?.ForEach(x => x.Selected.AfterChange += TestSourceChanged);
            SelectDefaultTestSetups();
            EvaluateTestSourceChange();
        }

        /// <summary>
        /// Runs when a switch changes after Init. The sender is the switch itself, which ToTestType
        /// maps back to its type.
        /// </summary>
        private void TestsToPerformChanged(object sender, EventArgs e)
        {
            EvaluateTestSetupsEnabled(sender as ViewModelProperty<bool>);
        }

        private void TestSourceChanged(object sender, EventArgs e)
        {
            EvaluateTestSourceChange();
        }

        private void SelectDefaultTestSetups()
        {
            SelectDefaultTestSetups(TestType.Repeatability, true);
            SelectDefaultTestSetups(TestType.Eccentricity, true);
            SelectDefaultTestSetups(TestType.Linearity, true);
            SelectDefaultTestSetups(TestType.Sensitivity, true);
        }

        /// <summary>
        /// In initial mode with a response marked Initialized, each setup keeps the selection
        /// mapped from the saved data; otherwise every setup is cleared and defaults are chosen
        /// again. A setup is locked when its switch does not count as on or, in initial mode, when
        /// it was already read-only.
        /// </summary>
        private void SelectDefaultTestSetups(TestType testType, bool initial = false)
        {
            if (testType == TestType.Repeatability)
            {
                if (GroupedTestSetups.TryGetValue(TestType.Repeatability, out var repeatabilityTests))
                {
                    repeatabilityTests.ForEach(x =>
                    {
                        x.Selected.Populate(new Lockable<bool>(_testSetupsResponse.Initialized && initial ? x.Selected.Value : false, initial && x.Selected.IsReadonly || !IsSelected(TestType.Repeatability)));

                    });
                    // Defaults are recomputed only when saved selections are not being kept and
                    // the repeatability switch is on.
                    if (!(_testSetupsResponse.Initialized && initial) && IsSelected(TestType.Repeatability))
                    {
                        var testsSelected = 0;
                        // Setups with equal load and tare (a missing tare counts as 0) form one
                        // group. Example with a maximum of 3: group A has two LastAsFound setups
                        // and groups B and C have none. A contributes 2, the one remaining slot
                        // takes B's first setup, and C stays unselected.
                        var groups = repeatabilityTests
                                    .GroupBy(x => new {x.Load, Tare = x.Tare ?? 0})
                                    .ToDictionary(e => e.Key, v => v.ToList());


                        foreach (var pair in groups)
                        {
                            foreach (var lastAsFound in pair.Value.Where(t => t.TestSource == TestSource.LastAsFound))
                            {
                                lastAsFound.Selected.InitialPopulate(true);
                                if ((++testsSelected) >= _testSetupsResponse.MaxRepeatabilityTestCount)
                                    break;
                            }

                            if (testsSelected >= _testSetupsResponse.MaxRepeatabilityTestCount)
                                break;
                        }

                        // Take gets only the slots left after the LastAsFound pass. When that pass
                        // used them all, the count is zero and nothing more is chosen.
                        groups
                            .Where(x => !x.Value.Any(v => v.Selected))
                            .Take(_testSetupsResponse.MaxRepeatabilityTestCount - testsSelected)
                            .ForEach(x => x.Value.First().Selected.Init(IsSelected(TestType.Repeatability)));
                    }
                }
            }
            else if (GroupedTestSetups.TryGetValue(testType, out var anyTest))
            {
                if (anyTest.Count == 0)
                    return;
                var index = 0;
                anyTest.ForEach(x =>
                {
                    // Outside keep mode, only the first setup of the group is selected, and only
                    // while its switch counts as on. For example, three linearity setups with
                    // linearity on give true, false, false. LastAsFound setups are also locked,
                    // and in the As Left stage so is any setup whose source is not the default
                    // value.
                    x.Selected.Populate(new Lockable<bool>(_testSetupsResponse.Initialized && initial ? x.Selected.Value : index++ == 0 && IsSelected(testType), initial && x.Selected.IsReadonly || (!IsSelected(testType) || x.TestSource == TestSource.LastAsFound || (!(bool)AsFound && x.TestSource != default(TestSource)))));
                    // Eccentricity setups stay visible even when their switch is off; setups of
                    // the other types show only while their type counts as selected.
                    x.Visible.Populate(IsSelected(testType) || testType == TestType.Eccentricity);
                });
            }
        }

        /// <summary>
        /// Sensitivity counts as selected only while linearity is off, so the two never both count.
        /// Accept builds ExecuteSensitivity the same way.
        /// </summary>
        private bool IsSelected(TestType testType)
        {
            switch (testType)
            {
                case TestType.Repeatability:
                    return RepeatabilityTest.Value;
                case TestType.Eccentricity:
                    return EccentricityTest.Value;
                case TestType.Linearity:
                    return LinearityTest.Value;
                case TestType.Sensitivity:
                    return SensitivityTest.Value && !LinearityTest.Value;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Compares by reference against the four switch properties; any other property throws.
        /// </summary>
        private TestType ToTestType(ViewModelProperty<bool> testSelection)
        {
            if (testSelection == RepeatabilityTest)
            {
                return TestType.Repeatability;
            }

            if (testSelection == EccentricityTest)
            {
                return TestType.Eccentricity;
            }

            if (testSelection == LinearityTest)
            {
                return TestType.Linearity;
            }

            if (testSelection == SensitivityTest)
            {
                return TestType.Sensitivity;
            }
            throw new InvalidOperationException("Unknown test selected");
        }
        /// <summary>
        /// Recomputes defaults for the toggled type. Linearity and sensitivity also refresh each
        /// other, because IsSelected for sensitivity depends on the linearity switch.
        /// </summary>
        private void EvaluateTestSetupsEnabled(ViewModelProperty<bool> selected)
        {

            var subjectTestType = ToTestType(selected);
            SelectDefaultTestSetups(subjectTestType);
            if (subjectTestType == TestType.Linearity)
            {
                SelectDefaultTestSetups(TestType.Sensitivity);
            }
            else if (subjectTestType == TestType.Sensitivity)
            {
                SelectDefaultTestSetups(TestType.Linearity);
            }
        }

        private void EvaluateTestSourceChange()
        {

            // Per type, DefaultIfEmpty yields a single null when no setup is enabled, which makes
            // that type false; otherwise the type is true only if every enabled setup is
            // unselected. Two enabled eccentricity setups with neither selected raise the flag,
            // while a type whose setups are all disabled does not. With no setups mapped, the flag
            // is false.
            PerformedTestWithNoSourceDetected.Populate(TestSetups?.GroupBy(x => x.TestType).Any(x => x.Where(test => test.Selected.IsEnabled).DefaultIfEmpty().All(test =>
                test != null && !test.Selected)) ?? false);
        }

        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            // Handlers are detached first, so later changes to the switches or selections no
            // longer rerun default selection or the no-source check.
            RepeatabilityTest.AfterChange -= TestsToPerformChanged;
            LinearityTest.AfterChange -= TestsToPerformChanged;
            SensitivityTest.AfterChange -= TestsToPerformChanged;
            EccentricityTest.AfterChange -= TestsToPerformChanged;
            RepeatabilityTest.AfterChange -= TestSourceChanged;
            EccentricityTest.AfterChange -= TestSourceChanged;
            LinearityTest.AfterChange -= TestSourceChanged;
            SensitivityTest.AfterChange -= TestSourceChanged;
            TestSetups?.ForEach(x => x.Selected.AfterChange -= TestSourceChanged);
            // No command is sent when the saved setup was already initialized and no switch and no
            // setup selection is dirty.
            if (_testSetupsResponse.Initialized && !RepeatabilityTest.IsDirty && !EccentricityTest.IsDirty && !LinearityTest.IsDirty && !SensitivityTest.IsDirty && TestSetups?.Any(s => s.Selected.IsDirty) != true)
                return true;
            // An available setup is sent when a selected view model matches its type, source and
            // id. Repeatability setups are sent in ascending order of test load; each other type
            // sends only its first match, or null.
            var command = new SetTestMethodsCommand
            {
                ExecuteRepeatability = RepeatabilityTest.Value,
                ExecuteSensitivity = !LinearityTest.Value && SensitivityTest.Value,
                ExecuteEccentricity = EccentricityTest.Value,
                ExecuteLinearity = LinearityTest.Value,
                Stage = AsFound.Value ? CertificateStage.AsFound : CertificateStage.AsLeft,
                RepeatabilityTests = _testSetupsResponse.Repeatability.AvailableTests.Where(x => IsTestSetupSelected(TestType.Repeatability, x.Value.Source, x.Value.Id)).OrderBy(x => x.Value.Point.TestLoad.TestLoad.OriginalValue).Select(x => x.Value).ToList(),
                EccentricityTest = _testSetupsResponse.Eccentricity.AvailableTests.Where(x => IsTestSetupSelected(TestType.Eccentricity, x.Value.Source, x.Value.Id)).Select(x => x.Value).FirstOrDefault(),
                LinearityTest = _testSetupsResponse.Linearity.AvailableTests.Where(x => IsTestSetupSelected(TestType.Linearity, x.Value.Source, x.Value.Id)).Select(x => x.Value).FirstOrDefault(),
                SensitivityTest = _testSetupsResponse.Sensitivity.AvailableTests.Where(x => IsTestSetupSelected(TestType.Sensitivity, x.Value.Source, x.Value.Id)).Select(x => x.Value).FirstOrDefault()
            };
            await _mediator.Send(command, cancellationToken).ConfigureAwait(true);
            return true;
        }

        /// <summary>
        /// Reads TestSetups without a null check, so it relies on Init having mapped the setups.
        /// </summary>
        private bool IsTestSetupSelected(TestType type, TestSource source, Guid id)
        {
            return TestSetups.Any(e => e.TestType == type && e.TestSource == source && e.Selected.Value && e.TestId.Id == id);
        }

        /// <summary>
        /// Requires repeatability plus at least one of linearity or sensitivity; eccentricity is
        /// optional.
        /// </summary>
        public override bool IsValid => RepeatabilityTest.Value && (LinearityTest.Value || SensitivityTest.Value);

        public CertificateStage Stage { get; private set; }

        /// <summary>
        /// Must be called before Init, which reads Stage.
        /// </summary>
        public void SetStage(CertificateStage stage)
        {
            Stage = stage;
        }

        private bool _isDisposed;
        /// <summary>
        /// The flag makes repeated calls detach handlers and release view models only once, while
        /// base.Dispose is still called each time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RepeatabilityTest.AfterChange -= TestsToPerformChanged;
                    LinearityTest.AfterChange -= TestsToPerformChanged;
                    SensitivityTest.AfterChange -= TestsToPerformChanged;
                    EccentricityTest.AfterChange -= TestsToPerformChanged;
                    RepeatabilityTest.AfterChange -= TestSourceChanged;
                    EccentricityTest.AfterChange -= TestSourceChanged;
                    LinearityTest.AfterChange -= TestSourceChanged;
                    SensitivityTest.AfterChange -= TestSourceChanged;
                    TestSetups?.ForEach(x =>
                    {
                        x.Selected.AfterChange -= TestSourceChanged;
                        _testMethodViewModelFactory.Release(x);
                    });
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
