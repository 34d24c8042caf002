using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Engine.ViewModels;
using NorreRo.EP.Screens.ProgressSummary.Services;
using PRIRONOR.Certificates.EP.Application.Repeatability.Commands;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.EP.Screens.ProgressSummary.ViewModel.Repeatability
{
    /// <summary>
    /// The repeatability tests of one certificate stage as the overview lists them (recorded tests, then set-up
    /// ones); a test is opened from here, set up first when only its setup exists, and tests are added or cloned.
    /// </summary>
    public class RepeatabilityTestsSummaryViewModel : HubValidableModel
    {
        private readonly IMediator _mediator;
        private readonly ITestsProcessIntegrator _testsProcessIntegrator;
        private bool _canAddTest;
        private ICommand _openTestCommand;
        private ICommand _addTestCommand;
        private ICommand _cloneTestCommand;

        public RepeatabilityTestsSummaryViewModel(ILogger logger, ProgressSummaryTranslations translations, IMediator mediator,
            ITestsProcessIntegrator testsProcessIntegrator, CertificateStage stage, MassUnitOfMeasure massUnit)
            : base(logger, translations)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _testsProcessIntegrator = testsProcessIntegrator ?? throw new ArgumentNullException(nameof(testsProcessIntegrator));
            Stage = stage;
            MassUnit = massUnit;
        }

        public CertificateStage Stage { get; }

        /// <summary>
        /// The device's unit, in which the tests' loads and tares are shown.
        /// </summary>
        public MassUnitOfMeasure MassUnit { get; }

        public ObservableCollection<RepeatabilityTestInfo> Tests { get; } = new ObservableCollection<RepeatabilityTestInfo>();

        public bool CanAddTest
        {
            get => _canAddTest;
            private set => SetProperty(ref _canAddTest, value);
        }

        /// <summary>
        /// Raised when a test was shown, added or cloned, so that the summary reads the overview again.
        /// </summary>
        public event EventHandler TestsChanged;

        public ICommand OpenTestCommand =>
            _openTestCommand ??= new RelayAsyncCommand<RepeatabilityTestInfo>(test => OpenTest(test, CancellationToken.None));

        public ICommand AddTestCommand =>
            _addTestCommand ??= new RelayAsyncCommand(() => AddTest(CancellationToken.None), () => CanAddTest);

        public ICommand CloneTestCommand =>
            _cloneTestCommand ??= new RelayAsyncCommand<RepeatabilityTestInfo>(test => CloneTest(test, CancellationToken.None),
                test => test?.Cloneable == true);

        public void Refresh(RepeatabilityTestsOverview overview)
        {
            if (overview == null)
            {
                throw new ArgumentNullException(nameof(overview));
            }

            Tests.Clear();
            foreach (var test in overview.RepeatabilityTests)
            {
                Tests.Add(test);
            }

            CanAddTest = overview.CanAddTest;
        }

        /// <summary>
        /// A test waiting behind the current one is not opened; the current one is set up first when only its setup
        /// exists.
        /// </summary>
        public async Task OpenTest(RepeatabilityTestInfo test, CancellationToken cancellationToken)
        {
            if (test == null)
            {
                throw new ArgumentNullException(nameof(test));
            }

            if (test.State == TestState.NotStarted)
            {
                return;
            }

            if (!test.Created)
            {
                await _mediator.Send(new SetupRepeatabilityTestCommand { TestId = test.Id }, cancellationToken).ConfigureAwait(true);
            }

            await _testsProcessIntegrator.ShowRepeatabilityTest(test.Id, cancellationToken).ConfigureAwait(true);
            TestsChanged?.Invoke(this, EventArgs.Empty);
        }

        public async Task AddTest(CancellationToken cancellationToken)
        {
            await _mediator.Send(new AddRepeatabilityTestCommand { Stage = Stage }, cancellationToken).ConfigureAwait(true);
            TestsChanged?.Invoke(this, EventArgs.Empty);
        }

        public async Task CloneTest(RepeatabilityTestInfo test, CancellationToken cancellationToken)
        {
            if (test == null)
            {
                throw new ArgumentNullException(nameof(test));
            }

            await _mediator.Send(new CloneRepeatabilityTestCommand(test.Id), cancellationToken).ConfigureAwait(true);
            TestsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
