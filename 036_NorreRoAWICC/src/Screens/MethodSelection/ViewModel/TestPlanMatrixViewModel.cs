/*
 * Shows a per-conveyor test-plan matrix for method selection and keeps it in step with the
 * application layer through a request courier. Initialize sends a query and, on success, passes
 * the result to SetDataFromDto, which hands the old child view models back to the factory, builds
 * one child per conveyor of each lane, and fills the two shared "configure all" flags. The two
 * relay commands send a set-all command and, when it succeeds, reload the whole matrix through
 * Initialize. CreateMatrixDto goes the other way, grouping the children by lane back into lane and
 * conveyor DTOs. The factory owns child creation and release, so Dispose returns every child to
 * it.
 */
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Screens.MethodSelection.ViewModel.Factories;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetDynamicEccentricityTestPlanMatrix;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetDynamicReproducibilityTestPlanMatrix;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorreRo.AWICC.Screens.MethodSelection.ViewModel
{
    /// <summary>
    /// Wraps a set of range capacities so they display as one string.
    /// </summary>
    public sealed record RangeMaxCapacitiesFormatted(IReadOnlyCollection<decimal> Capacities)
    {
        public override string ToString()
        {
            // Joins with " / ", so capacities {3, 6} give "3 / 6"; a null collection falls back to
            // an empty sequence and gives an empty string instead of throwing.
            return string.Join(" / ", Capacities ?? Enumerable.Empty<decimal>());
        }
    }
    /// <summary>
    /// ViewModel for <see cref="TestPlanMatrixViewModel"/>
    /// </summary>
    public class TestPlanMatrixViewModel : HubValidableModel, IScreenElement
    {
        /// <summary>
        /// Creates each conveyor child view model and takes it back through Release; every item in
        /// ConveyorConfigurationItems came from here and must be returned here.
        /// </summary>
        private ITestPlanMatrixViewModelFactory _testPlanMatrixViewModelFactory;
        /// <summary>
        /// Sends queries and commands; the Result each call returns decides whether follow-up steps
        /// run.
        /// </summary>
        private PRIRONOR.Certificates.DDD.Core.Application.Base.IRequestCourier _requestCourier;

        public IChangeableString Title { get; }
        /// <summary>
        /// Gets the SetAllDynamicEccentricityConfigurationCommand
        /// </summary>
        public ICommand SetAllDynamicEccentricityConfigurationCommand { get; }
        /// <summary>
        /// Gets the SetAllDynamicReproducibilityConfigurationCommand
        /// </summary>
        public ICommand SetAllDynamicReproducibilityConfigurationCommand { get; }
        /// <summary>
        /// Set on the first Dispose so the children are released only once.
        /// </summary>
        bool _isDisposed;
        /// <summary>
        /// Gets the ConveyorConfigurationItems
        /// </summary>
        public ObservableCollection<TestPlanConveyorConfigurationViewModel> ConveyorConfigurationItems { get; } = new ObservableCollection<TestPlanConveyorConfigurationViewModel>();

        /// <summary>
        /// Gets the ConfigureAllDynamicReproducibility
        /// </summary>
        public ViewModelProperty<bool> ConfigureAllDynamicReproducibility { get; } = new ViewModelProperty<bool>(
            ViewModelPropertyOptions.Shared
            );

        /// <summary>
        /// Gets the ConfigureAllDynamicEccentricity
        /// </summary>
        public ViewModelProperty<bool> ConfigureAllDynamicEccentricity { get; } = new ViewModelProperty<bool>(
           ViewModelPropertyOptions.Shared
           );
        private MethodSelectionTranslations _translations;

        /// <summary>
        /// Parameterized Constructor for <see cref="TestPlanMatrixViewModel"/>
        /// </summary> 
        public TestPlanMatrixViewModel(ILogger logger, ITestPlanMatrixViewModelFactory testPlanMatrixViewModelFactory, PRIRONOR.Certificates.DDD.Core.Application.Base.IRequestCourier requestCourier, MethodSelectionTranslations translations)
            : base(
                  logger: logger,
                  translation: translations)
        {
            _testPlanMatrixViewModelFactory = testPlanMatrixViewModelFactory ?? throw new ArgumentNullException(nameof(testPlanMatrixViewModelFactory));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            // Both commands take the checkbox state as their bool parameter; ConfigureAwait(true)
            // resumes on the captured context, so the reload that follows touches the bound
            // collection on the UI thread.
            SetAllDynamicEccentricityConfigurationCommand = new RelayCommand<bool>(async t => await SetAllDynamicEccentricityConfigurations(t).ConfigureAwait(true));
            SetAllDynamicReproducibilityConfigurationCommand = new RelayCommand<bool>(async t => await SetAllDynamicReproducibilityConfigurations(t).ConfigureAwait(true));
        }

        /// <summary>
        /// Async method <see cref="Initialize"/> for <see cref="TestPlanMatrixViewModel"/>
        /// </summary>
        public async override Task Initialize(CancellationToken cancellationToken)
        {
            (await _requestCourier.Send(new GetTestPlanMatrixQuery(), cancellationToken).ConfigureAwait(true))
                .Tap(d => SetDataFromDto(d));
        }
        /// <summary>
        /// Tap runs only when the command succeeds; Initialize then rebuilds the matrix without a
        /// cancellation token so the per-conveyor flags show the stored state, and on failure the
        /// screen keeps its old data.
        /// </summary>
        private async Task SetAllDynamicEccentricityConfigurations(bool value)
        {
            await _requestCourier.Send(new SetDynamicEccentricityTestPlanMatrixCommand(value))
                .Tap(() => Initialize(CancellationToken.None)).ConfigureAwait(true);
        }
        private async Task SetAllDynamicReproducibilityConfigurations(bool value)
        {
            await _requestCourier.Send(new SetDynamicReproducibilityTestPlanMatrixCommand(value))
                .Tap(() => Initialize(CancellationToken.None)).ConfigureAwait(true);
        }

        /// <summary>
        /// Gets the FirstLaneName
        /// </summary>
        public string FirstLaneName { get; set; }
        /// <summary>
        /// Method <see cref="SetDataFromDto"/> for <see cref="TestPlanMatrixViewModel"/>
        /// </summary>
        public void SetDataFromDto(PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix.TestPlanMatrixDto matrixDto)
        {
            // The old children are released before Clear, because once the collection is cleared
            // the references the factory needs for Release are gone.
            foreach (var item in this.ConveyorConfigurationItems)
            {
                _testPlanMatrixViewModelFactory.Release(item);
            }
            ConveyorConfigurationItems.Clear();

            // This check runs after the clear, so a null DTO still leaves the collection empty
            // before the exception is thrown.
            matrixDto = matrixDto ?? throw new ArgumentNullException(nameof(matrixDto));

            // Children are added in DTO order, lane by lane; lane 1 with conveyors A and B and
            // lane 2 with conveyor C gives A, B, C, each tagged with its own lane number.
            foreach (var lane in matrixDto.LaneConfigurationList)
            {
                foreach (var config in lane.ConveyorConfigurationList)
                {
                    this.ConveyorConfigurationItems.Add(
                        _testPlanMatrixViewModelFactory.CreateTestPlanConveyorConfiguration(config, lane.LaneNumber));
                }
            }
            ConfigureAllDynamicReproducibility.Populate(matrixDto.DynamicReproducibilityRange);
            ConfigureAllDynamicEccentricity.Populate(matrixDto.DynamicEccentricityRange);

            // First() throws InvalidOperationException when the DTO holds no conveyors; otherwise
            // the name is taken from the first child's lane title.
            FirstLaneName = ConveyorConfigurationItems.First().LaneTitle.Value;
        }
        /// <summary>
        /// Method <see cref="CreateMatrixDto"/> for <see cref="TestPlanMatrixViewModel"/>
        /// </summary>
        public TestPlanMatrixDto CreateMatrixDto()
        {
            // GroupBy keeps lane numbers in first-appearance order, so children on lanes 1, 1, 2
            // become two lane DTOs: lane 1 with two conveyors, then lane 2 with one.
            return new TestPlanMatrixDto
            {
                LaneConfigurationList =
                    ConveyorConfigurationItems
                        .GroupBy(d => d.LaneNumber)
                        .Select(d => new TestPlanLaneConfigurationDto
                        {
                            LaneNumber = d.Key,
                            ConveyorConfigurationList =
                                 d.Where(x => x.LaneNumber == d.Key)
                                    .Select(c => TestPlanMatrixViewModel.CreateConveyorConfiguration(c))
                                    .ToList()
                                    .AsReadOnly()
                        }).ToList().AsReadOnly()
            };
        }

        /// <summary>
        /// Each Lockable pairs the current checkbox value with a locked flag that is the inverse of
        /// IsEnabled, so a disabled option is written out as locked.
        /// </summary>
        private static TestPlanConveyorConfigurationDto CreateConveyorConfiguration(TestPlanConveyorConfigurationViewModel vm)
        {
            return new TestPlanConveyorConfigurationDto
            {
                ConfigureDynamicEccentricity = new Lockable<bool>(vm.ConfigureDynamicEccentricity.Value, !vm.ConfigureDynamicEccentricity.IsEnabled),
                ConfigureDynamicRepeatability = new Lockable<bool>(vm.ConfigureDynamicRepeatability.Value, !vm.ConfigureDynamicRepeatability.IsEnabled),
                ConfigureDynamicReproducibility = new Lockable<bool>(vm.ConfigureDynamicReproducibility.Value, !vm.ConfigureDynamicReproducibility.IsEnabled),
                ConfigureStaticEccentricity = new Lockable<bool>(vm.ConfigureStaticEccentricity.Value, !vm.ConfigureStaticEccentricity.IsEnabled),
                ConfigureStaticEOI = new Lockable<bool>(vm.ConfigureStaticEOI.Value, !vm.ConfigureStaticEOI.IsEnabled),
                ConfigureStaticRepeatability = new Lockable<bool>(vm.ConfigureStaticRepeatability.Value, !vm.ConfigureStaticRepeatability.IsEnabled),
                ConveyorNumber = vm.ConveyorNumber,
            };
        }

        /// <summary>
        /// Completes at once with true; nothing is written here.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Children are released only when disposing is true; the flag is set in either case so
        /// later calls do nothing here, and the base class is always called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    foreach (var laneConfiguration in this.ConveyorConfigurationItems)
                    {
                        _testPlanMatrixViewModelFactory.Release(laneConfiguration);
                    }
                }

                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
