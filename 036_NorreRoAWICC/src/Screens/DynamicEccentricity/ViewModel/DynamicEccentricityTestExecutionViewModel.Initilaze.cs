/*
 * Holds the left-band and right-band indication view models for a dynamic eccentricity test
 * execution and validates them as one unit. Initialize stores the device settings from the DTO,
 * rebuilds both indication collections through the factory, and sets the tolerance, which also
 * rebuilds the MPE header. It then validates and calls the token-only Initialize overload. Each
 * rebuild first detaches, unregisters and releases the old indications before replacing the
 * collection. SetData and the Set*IndicationData methods push later state into the existing
 * indications, CreateCandidate snapshots them, and Dispose clears both sides.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.AWICC.Screens.CommonElements.Indications.Factories;
using NorreRo.AWICC.Screens.DynamicEccentricity.Interfaces;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.State;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine.Workflow.Screen;
using Castle.Core.Logging;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using NorreRo.Engine.Extensions;

namespace NorreRo.AWICC.Screens.DynamicEccentricity.ViewModel
{
    public class DynamicEccentricityTestExecutionViewModel : HubValidableModel, IScreenElement, IInitializable
    {
        /// <summary>
        /// Makes sure the indications are cleared only on the first Dispose call.
        /// </summary>
        private bool _isDisposed = false;

        private readonly DynamicEccentricityTranslations _translations;

        private IIndicationViewModelFactory _indicationFactory;

        /// <summary>
        /// Set by MapPropertiesFromDto. CreateIndication and SetToleranceColumnHeader read
        /// MassUnitOfMeasure from it, so those methods need Initialize to have run first.
        /// </summary>
        private DeviceSettingsDto deviceInfo { get; set; }

        /// <summary>
        /// A plain auto-property that is replaced whenever the tolerance changes, so
        /// SetToleranceColumnHeader raises PropertyChanged for it by hand.
        /// </summary>
        public IChangeableString MPEHeader { get; set; }

        public ViewModelPropertyEx<ObservableCollection<DynamicEccentricityIndicationViewModel>> LeftIndications { get; }

        public ViewModelPropertyEx<ObservableCollection<DynamicEccentricityIndicationViewModel>> RightIndications { get; }

        public ViewModelProperty<bool> IsEnabled { get; }

        public ViewModelProperty<decimal?> Tolerance { get; }

        /// <summary>
        /// Yields the two collection properties themselves, not the individual indications inside
        /// them.
        /// </summary>
        public IEnumerable<IChangeableElement> AllIndications
        {
            get
            {
                yield return LeftIndications;
                yield return RightIndications;
            }
        }

        /// <summary>
        /// Empty collections pass All, so a test with no indications is valid whenever the base
        /// check passes. One indication that is valid but unconfirmed makes the whole screen
        /// invalid.
        /// </summary>
        public override bool IsValid =>
            LeftIndications.Value != null
            && LeftIndications.Value.All(x => x.IsValid && x.IsConfirmed)
            && RightIndications.Value != null
            && RightIndications.Value.All(x => x.IsValid && x.IsConfirmed)
            && base.IsValid;

        public DynamicEccentricityTestExecutionViewModel(
            ILogger logger,
            DynamicEccentricityTranslations translations,
            IIndicationViewModelFactory indicationFactory)
            : base(logger, translations)
        {
            // Execution starts enabled until SetData populates a different value.
            IsEnabled = new ViewModelProperty<bool>(true);
            Tolerance = new ViewModelProperty<decimal?>();

            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _indicationFactory = indicationFactory ?? throw new ArgumentNullException(nameof(indicationFactory));

            LeftIndications = new ViewModelPropertyEx<ObservableCollection<DynamicEccentricityIndicationViewModel>>(
                nameof(LeftIndications),
                _translations);

            RightIndications = new ViewModelPropertyEx<ObservableCollection<DynamicEccentricityIndicationViewModel>>(
                nameof(RightIndications),
                _translations);

            // The collections start empty, so IsValid, the Clear methods and Dispose work even
            // before Initialize has mapped any data.
            LeftIndications.Value = new ObservableCollection<DynamicEccentricityIndicationViewModel>();
            RightIndications.Value = new ObservableCollection<DynamicEccentricityIndicationViewModel>();

            AddValidables(RightIndications, LeftIndications);
        }

        public async Task Initialize(
            DynamicEccentricityTestDto dto,
            IDynamicEccentricityIndicationObserver indicationObserver,
            CancellationToken cancellationToken)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // Mapping runs before validation so that ValidateDataAsync sees the freshly built
            // indications and tolerance.
            MapPropertiesFromDto(dto, indicationObserver);

            // Resumes on the captured context so that the following Initialize call starts on the
            // same context as the caller.
            await ValidateDataAsync().ConfigureAwait(true);
            await Initialize(cancellationToken).ConfigureAwait(false);
        }

        private void MapPropertiesFromDto(
            DynamicEccentricityTestDto dto,
            IDynamicEccentricityIndicationObserver indicationObserver)
        {
            deviceInfo = dto.DeviceInfo;

            // SetTolerance runs after the indications are rebuilt, and both steps rely on
            // deviceInfo having been assigned just above.
            RestartAllIndications(dto.Execution.LeftIndications, dto.Execution.RightIndications, indicationObserver);
            SetTolerance(dto.Setup.Tolerance);
        }

        public void SetTolerance(decimal? tolerance)
        {
            Tolerance.Value = tolerance;

            SetToleranceColumnHeader();
        }

        public void RestartAllIndications(
            IReadOnlyCollection<DynamicEccentricityIndicationSummaryDto> leftIndications,
            IReadOnlyCollection<DynamicEccentricityIndicationSummaryDto> rightIndications,
            IDynamicEccentricityIndicationObserver indicationObserver,
            ValueChangeEvents raisedEvents = ValueChangeEvents.Validation | ValueChangeEvents.ValueChanger | ValueChangeEvents.ValueChanged)
        {
            // Both arguments are checked before either side is rebuilt, so a null left collection
            // leaves the right side untouched.
            if (leftIndications == null)
            {
                throw new ArgumentNullException(nameof(leftIndications));
            }

            if (rightIndications == null)
            {
                throw new ArgumentNullException(nameof(rightIndications));
            }

            RestartRightIndications(rightIndications, indicationObserver, raisedEvents);
            RestartLeftIndications(leftIndications, indicationObserver, raisedEvents);
        }

        public void RestartRightIndications(
            IReadOnlyCollection<DynamicEccentricityIndicationSummaryDto> rightIndications,
            IDynamicEccentricityIndicationObserver indicationObserver,
            ValueChangeEvents raisedEvents = ValueChangeEvents.Validation | ValueChangeEvents.ValueChanger | ValueChangeEvents.ValueChanged)
        {
            if (rightIndications == null)
            {
                throw new ArgumentNullException(nameof(rightIndications));
            }
            
            // The old view models are detached and released before new ones are created, so no
            // stale observer stays attached.
            ClearRightIndications();

            // Select is lazy, but the ObservableCollection constructor enumerates it at once, so
            // CreateIndication runs for every DTO here. The false argument marks these indications
            // as right-band ones.
            var tempCollection = new ObservableCollection<DynamicEccentricityIndicationViewModel>(rightIndications.Select(
                x => CreateIndication(x, false, indicationObserver)));
            // Callers can narrow raisedEvents to suppress validation or change notifications. The
            // default raises all three.
            RightIndications.SetValue(tempCollection, raisedEvents);
        }

        public void RestartLeftIndications(
            IReadOnlyCollection<DynamicEccentricityIndicationSummaryDto> leftIndications,
            IDynamicEccentricityIndicationObserver indicationObserver,
            ValueChangeEvents raisedEvents = ValueChangeEvents.Validation | ValueChangeEvents.ValueChanger | ValueChangeEvents.ValueChanged)
        {
            if (leftIndications == null)
            {
                throw new ArgumentNullException(nameof(leftIndications));
            }

            ClearLeftIndications();

            // Same as the right side, with true marking each indication as left-band.
            var tempCollection = new ObservableCollection<DynamicEccentricityIndicationViewModel>(leftIndications.Select(
                x => CreateIndication(x, true, indicationObserver)));
            LeftIndications.SetValue(tempCollection, raisedEvents);
        }

        public DynamicEccentricityIndicationViewModel CreateIndication(
            DynamicEccentricityIndicationSummaryDto indicationDto,
            bool isLeftBand,
            IDynamicEccentricityIndicationObserver indicationObserver)
        {
            if (indicationDto == null)
            {
                throw new ArgumentNullException(nameof(indicationDto));
            }

            // The view model is built from the DTO's value and state, the band flag and the
            // device's mass unit.
            DynamicEccentricityIndicationViewModel viewModel = _indicationFactory.CreateForDynamicEccentricityIndication(
                indicationDto.Value,
                indicationDto.State,isLeftBand,
                deviceInfo.MassUnitOfMeasure,
                _translations);

            // The observer and the notifiable registration made here are undone by the Clear
            // methods before the indication is released to the factory.
            viewModel.AttachObserver(indicationObserver);

            AddNotifiables(viewModel);

            return viewModel;
        }

        /// <summary>
        /// Each incoming state is applied to the first left indication whose IndicationId equals
        /// the state's Value.Id. The method always returns an empty success result.
        /// </summary>
        internal Result<Unit, IValidationState> SetLeftIndicationData(IEnumerable<DynamicEccentricityTestIndicationStateDto> statefullLeftIndications)
        {
            foreach (var indication in statefullLeftIndications)
            {
                LeftIndications.Value.FirstOrDefault(c => c.IndicationId == indication.Value.Id).SetData(indication);
            }

            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Mirrors SetLeftIndicationData for the right band.
        /// </summary>
        internal Result<Unit, IValidationState> SetRightIndicationData(IEnumerable<DynamicEccentricityTestIndicationStateDto> statefullRightIndications)
        {
            foreach (var indication in statefullRightIndications)
            {
                RightIndications.Value.FirstOrDefault(c => c.IndicationId == indication.Value.Id).SetData(indication);
            }

            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// When testExecutionEnabled is false, every indication on both sides is disabled. When it
        /// is true, no indication is re-enabled here. The tolerance and the MPE header are rebuilt
        /// in both cases.
        /// </summary>
        internal Result<Unit, IValidationState> SetData(decimal? tolerance, bool testExecutionEnabled)
        {
            IsEnabled.Populate(testExecutionEnabled);

            // if indications data are disabled from the start, set all 'enabled' states to false
            if (testExecutionEnabled == false)
            {
                DisableIndications();
            }

            SetTolerance(tolerance);

            return ValidationStateBuilder.Pure();

            void DisableIndications()
            {
                foreach (var indication in LeftIndications.Value.Concat(this.RightIndications.Value))
                {
                    indication.SetState(false);
                }
            }
        }

        /// <summary>
        /// Each indication is detached, removed from the validables and notifiables, and released
        /// to the factory. The collection is emptied only after the loop, so it is never modified
        /// while it is being enumerated.
        /// </summary>
        private void ClearRightIndications()
        {
            foreach (DynamicEccentricityIndicationViewModel indicationToClear in RightIndications.Value)
            {
                indicationToClear.DetachObserver();
                RemoveValidables(indicationToClear);
                RemoveNotifiables(indicationToClear);
                _indicationFactory.Release(indicationToClear);
            }

            RightIndications.Value.Clear();
        }

        private void ClearLeftIndications()
        {
            foreach (DynamicEccentricityIndicationViewModel indicationToClear in LeftIndications.Value)
            {
                indicationToClear.DetachObserver();
                RemoveValidables(indicationToClear);
                RemoveNotifiables(indicationToClear);
                _indicationFactory.Release(indicationToClear);
            }

            LeftIndications.Value.Clear();
        }

        /// <summary>
        /// Each indication builds its own candidate. The read-only lists keep the order of the
        /// on-screen collections.
        /// </summary>
        public DynamicEccentricityTestExecutionCandidate CreateCandidate()
        {
            return new DynamicEccentricityTestExecutionCandidate
            {
                LeftIndications = LeftIndications.Value.Select(d => d.CreateCandidate()).ToList().AsReadOnly(),
                RightIndications = RightIndications.Value.Select(d => d.CreateCandidate()).ToList().AsReadOnly()
            };
        }

        private void SetToleranceColumnHeader()
        {
            // The translated MPEHeader template receives the tolerance as {0} and the mass unit as
            // {1}. For example, with a template of "MPE ±{0} {1}", a tolerance of 0.5 and a unit
            // of kg, the header reads "MPE ±0.5 kg". A null tolerance formats as an empty string.
            MPEHeader = ChangeableString.Create(_translations, x => string.Format(CultureInfo.CurrentCulture, x.MPEHeader, Tolerance.Value, deviceInfo.MassUnitOfMeasure));

            RaisePropertyChanged(nameof(MPEHeader));
        }

        /// <summary>
        /// Completes at once with true. Nothing is persisted by this view model.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Both sides are cleared only when disposing is true and only once, while base.Dispose is
        /// called on every invocation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    ClearLeftIndications();
                    ClearRightIndications();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
