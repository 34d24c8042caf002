/*
 * Holds the screen-level list of indication view models for one dynamic reproducibility test and
 * keeps it in step with the test data. Initialize stores the test id and mass unit first, because
 * CreateIndicationVm hands both to the factory for each indication. It then builds one view model
 * per indication DTO, attaches the shared observer, registers each view model as a notifiable, and
 * applies per-indication state through SetData, matched by Position. The screen counts as valid
 * only when every indication is valid and confirmed. Factory-made indications are detached from
 * the observer and returned to the factory in ClearIndications and Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.AWICC.Screens.CommonElements.Indications;
using NorreRo.AWICC.Screens.CommonElements.Indications.Factories;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;


namespace NorreRo.AWICC.Screens.DynamicReproducibility.ViewModel
{
    public class DynamicReproducibilityTestExecutionViewModel : HubValidableModel, IScreenElement
    {
        /// <summary>
        /// Guards Dispose so the indication cleanup runs only on the first call.
        /// </summary>
        private bool _isDisposed;
        private readonly DynamicReproducibilityTranslations _translations;
        /// <summary>
        /// Set in Initialize and passed to the factory for each indication, so Initialize must run
        /// before CreateIndicationVm.
        /// </summary>
        private CertificateTestIdDto _testId;
        private IIndicationViewModelFactory _indicationFactory;
        private string _massUnitOfMeasure;

        public ViewModelPropertyEx<ObservableCollection<DynamicReproducibilityTestIndicationViewModel>> Indications { get; private set; }

        /// <summary>
        /// All returns true on an empty collection, so with no indications validity rests on
        /// base.IsValid alone; an indication whose IsConfirmed is anything but true fails the
        /// check.
        /// </summary>
        public override bool IsValid => Indications.Value != null
                                        && Indications.Value.All(x => x.IsValid && x.IsConfirmed == true)
                                        && base.IsValid;

        public ViewModelProperty<DynamicReproducibilityTestIndicationViewModel> SelectedItem { get; } = new ViewModelProperty<DynamicReproducibilityTestIndicationViewModel>(ViewModelPropertyOptions.RaisableValueChanged);

        public ViewModelProperty<bool> IsCheckweigher { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.RaisableValueChanged);

        /// <summary>
        /// Starts false; SetData sets it from the execution state.
        /// </summary>
        public ViewModelProperty<bool> IsEnabled { get; } = new ViewModelProperty<bool>(false, ViewModelPropertyOptions.RaisableValueChanged);

        public DynamicReproducibilityTestExecutionViewModel(
            ILogger logger,
            DynamicReproducibilityTranslations translations,
            IIndicationViewModelFactory indicationFactory)
            : base(logger, translations)
        {
            _indicationFactory = indicationFactory ?? throw new ArgumentNullException(nameof(indicationFactory));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            Indications =
                new ViewModelPropertyEx<ObservableCollection<DynamicReproducibilityTestIndicationViewModel>>(
                    nameof(Indications), _translations, ViewModelPropertyOptions.RaisableValueChanged);
            // Starts as an empty collection so IsValid, ClearIndications and Dispose can enumerate
            // it before Initialize runs.
            Indications.Value = new ObservableCollection<DynamicReproducibilityTestIndicationViewModel>();
        }

        /// <summary>
        /// Clears all indications and releases them
        /// </summary>
        public void ClearIndications()
        {
            foreach (var indicationVm in Indications.Value)
            {
                // Detaching before release stops a released indication from calling back into the
                // screen's observer.
                indicationVm.DetachObserver();
                _indicationFactory.Release(indicationVm);
            }

            // Cleared only after the loop, because removing items from a collection while
            // enumerating it with foreach throws.
            Indications.Value.Clear();
        }

        /// <inheritdoc />
        public Task Initialize(DynamicReproducibilityTestDto dynamicReproducibilityDto,
            IIndicationObserver indicationObserver)
        {
            if (dynamicReproducibilityDto == null)
            {
                throw new ArgumentNullException(nameof(dynamicReproducibilityDto));
            }

            _testId = dynamicReproducibilityDto.TestId;
            _massUnitOfMeasure = dynamicReproducibilityDto.DeviceInfo.MassUnitOfMeasure;

            // The flag is the negation of the device's catch-weigher flag.
            IsCheckweigher.Value = !dynamicReproducibilityDto.DeviceInfo.IsCatchWeigher;

            // The view models must exist before SetData, which looks them up by Position.
            CreateIndicationList(dynamicReproducibilityDto.Execution.Indications, indicationObserver);

            
            // The states come from the same indication DTOs, so each finds its own view model.
            // When CurrentState is null, the test is treated as enabled.
            SetData(dynamicReproducibilityDto.Execution.Indications.Select(c => new DynamicReproducibilityTestIndicationStateDto(c)),
                dynamicReproducibilityDto.CurrentState?.ExecutionState.Enabled ?? true);

            return Task.CompletedTask;
        }


        public DynamicReproducibilityTestIndicationViewModel CreateIndicationVm(
            DynamicReproducibilityTestIndicationDto indicationDto, IIndicationObserver indicationObserver)
        {
            if (indicationDto == null)
            {
                throw new ArgumentNullException(nameof(indicationDto));
            }

            var determinationIndication = _indicationFactory.CreateForDynamicReproducibility(indicationDto,
                _massUnitOfMeasure, _testId, _translations);

            // AttachObserver ignores null, so a null observer leaves the indication without one.
            determinationIndication.AttachObserver(indicationObserver);
            return determinationIndication;
        }

        public void CreateIndicationList(IReadOnlyCollection<DynamicReproducibilityTestIndicationDto> indications,
            IIndicationObserver indicationObserver, ValueChangeEvents raisedEvents = DefaultRaisedValueChangeEvents)
        {
            if (indications == null)
            {
                throw new ArgumentNullException(nameof(indications));
            }

            var indicationVms = new List<DynamicReproducibilityTestIndicationViewModel>();
            foreach (var indicationDto in indications)
            {
                var indicationVm =
                    CreateIndicationVm(indicationDto, indicationObserver);
                // Registered as notifiable here; Dispose unregisters it with RemoveNotifiables.
                AddNotifiables(indicationVm);
                indicationVms.Add(indicationVm);
            }

            // Replaces the whole collection instead of adding to the existing one, and raises only
            // the events selected by raisedEvents.
            Indications.SetValue(new ObservableCollection<DynamicReproducibilityTestIndicationViewModel>(indicationVms),
                raisedEvents);
        }

        public DynamicReproducibilityTestExecutionDto CreateCommand()
        {
            // Each indication's CreateCommand result is collected in collection order into a
            // read-only list.
            return new DynamicReproducibilityTestExecutionDto
            {
                Indications = Indications.Value
                    .Select(d => d.CreateCommand()).ToList().AsReadOnly()
            };
        }

        internal CSharpFunctionalExtensions.Result<MediatR.Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState> SetData(IEnumerable<DynamicReproducibilityTestIndicationStateDto> statefullIndications, bool testExecutionEnabled)
        {
            IsEnabled.Populate(testExecutionEnabled);

            foreach (DynamicReproducibilityTestIndicationStateDto indication in statefullIndications)
            {
                // States are matched to view models by Position, not by their order in the
                // sequence.
                Indications.Value.FirstOrDefault(c => c.Position == indication.Position)
                    .SetData(indication);
            }
            
            // The result comes from ValidationStateBuilder.Pure whatever data was applied.
            return PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder.Pure();
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Each indication is detached, unregistered and then released to the factory.
                    foreach (var determinationTestIndicationViewModel in Indications.Value)
                    {
                        determinationTestIndicationViewModel.DetachObserver();
                        RemoveNotifiables(determinationTestIndicationViewModel);
                        _indicationFactory.Release(determinationTestIndicationViewModel);
                    }
                }

                _isDisposed = true;
            }
            // The base Dispose runs on every call, including calls after the first.
            base.Dispose(disposing);
        }

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            // No work is done; the result is always true.
            return Task.FromResult(true);
        }
    }
}
