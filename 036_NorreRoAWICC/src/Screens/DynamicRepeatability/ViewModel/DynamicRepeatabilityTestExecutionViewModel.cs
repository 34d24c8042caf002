/*
 * Holds the editable state of one dynamic repeatability test execution: belt speeds, tolerances
 * with their column headers, and a collection of per-indication view models. Initialize maps a
 * DynamicRepeatabilityDto into these properties, rebuilds the indications through a factory,
 * builds the MID header, validates, and then runs the Initialize(CancellationToken) overload.
 * SetData later pushes fresh values without raising change events and forwards each indication
 * state to the matching indication view model. CreateCandidate collects the current values into a
 * candidate object. Indications are attached to an observer and registered as notifiables when
 * created, and ClearIndications detaches, unregisters and releases them back to the factory.
 */
using CSharpFunctionalExtensions;
using Castle.Core.Logging;
using MediatR;
using NorreRo.AWICC.Master.Extensions;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.Common.Utils;
using AutomaticWeighingType = PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects.AutomaticWeighingType;
using NorreRo.Common.Domain.Extensions;

namespace NorreRo.AWICC.Screens.DynamicRepeatability.ViewModel
{
    public class DynamicRepeatabilityTestExecutionViewModel : HubValidableModel, IScreenElement
    {
        #region fields
        private bool _isDisposed;
        private readonly IMediator _mediator;
        private readonly IWorkflowStateHook _workflowStateHook;
        private readonly DynamicRepeatabilityTranslations _translations;
        private IDynamicRepeatabilityIndicationViewModelFactory _dynamicRepeatabilityIndicationViewModelFactory;
        /// <summary>
        /// Set in MapPropertiesFromDto and reused by SetData, so a later tolerance update follows
        /// the same clear-or-map rule as the first one.
        /// </summary>
        private bool isOimlCheckweigher;
        #endregion fields

        #region properties
        public ViewModelPropertyEx<Collection<DynamicRepeatabilityIndicationViewModel>> Indications { get; }
        public NumericViewModelPropertyEx<decimal> MeasuredBeltSpeed { get; }
        public NumericViewModelPropertyEx<decimal> InfeedMeasuredBeltSpeed { get; }
        public NumericViewModelPropertyEx<decimal> OutfeedMeasuredBeltSpeed { get; }
        public ViewModelProperty<string> SpeedUnitOfMeasure { get; }

        public IChangeableString MPEHeader { get; set; }
        public IChangeableString MIDHeader { get; set; }
        public ViewModelProperty<bool> IndicationsEnabled { get; }
        public ViewModelProperty<bool> IsEnabled { get; }
        public NumericViewModelPropertyEx<decimal> Tolerance { get; }
        public NumericViewModelPropertyEx<decimal> MIDTolerance { get; }
        public ViewModelProperty<bool> IsCheckweigher { get; }

        /// <summary>
        /// Assigned in MapPropertiesFromDto before indications are created, because
        /// CreateIndication and both header formatters read its MassUnitOfMeasure; it must be set
        /// before any of them run.
        /// </summary>
        private DeviceSettingsDto deviceInfo { get; set; }

        /// <summary>
        /// False while Indications.Value is null, as it is between ClearIndications and the new
        /// collection being set; an empty collection passes All, so validity then rests on
        /// base.IsValid.
        /// </summary>
        public override bool IsValid => Indications.Value != null && Indications.Value.All(x => x.IsValid && x.IsConfirmed) && base.IsValid;
        #endregion properties

        public DynamicRepeatabilityTestExecutionViewModel(IMediator mediator, ILogger logger, IWorkflowStateHook workflowStateHook, 
            DynamicRepeatabilityTranslations translations, IDynamicRepeatabilityIndicationViewModelFactory dynamicRepeatabilityIndicationViewModelFactory) : base(logger, translations)
        {
            SpeedUnitOfMeasure = new ViewModelProperty<string>(ViewModelPropertyOptions.OnChange);
            IndicationsEnabled = new ViewModelProperty<bool>(false, ViewModelPropertyOptions.OnChange);
            IsEnabled = new ViewModelProperty<bool>(false, ViewModelPropertyOptions.OnChange);
            IsCheckweigher = new ViewModelProperty<bool>(ViewModelPropertyOptions.OnChange);
            _dynamicRepeatabilityIndicationViewModelFactory = dynamicRepeatabilityIndicationViewModelFactory ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityIndicationViewModelFactory));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));

            MeasuredBeltSpeed = new NumericViewModelPropertyEx<decimal>(nameof(MeasuredBeltSpeed), _translations, ViewModelPropertyOptions.OnChange);
            InfeedMeasuredBeltSpeed = new NumericViewModelPropertyEx<decimal>(nameof(InfeedMeasuredBeltSpeed), _translations, ViewModelPropertyOptions.OnChange);
            OutfeedMeasuredBeltSpeed = new NumericViewModelPropertyEx<decimal>(nameof(OutfeedMeasuredBeltSpeed), _translations, ViewModelPropertyOptions.OnChange);
            Tolerance = new NumericViewModelPropertyEx<decimal>(nameof(Tolerance), _translations, true, ViewModelPropertyOptions.OnChange);
            MIDTolerance = new NumericViewModelPropertyEx<decimal>(nameof(MIDTolerance), _translations, true, options: ViewModelPropertyOptions.OnChange);
            // Starts with an empty collection so that the first ClearIndications call, made from
            // RestartIndications during Initialize, has something to iterate.
            Indications = new ViewModelPropertyEx<Collection<DynamicRepeatabilityIndicationViewModel>>(nameof(Indications), _translations, ViewModelPropertyOptions.OnChange) { Value = new Collection<DynamicRepeatabilityIndicationViewModel>() };

            // Only these four take part in validation; Tolerance and MIDTolerance are not
            // registered here, and Dispose removes the same four.
            AddValidables(MeasuredBeltSpeed, Indications, InfeedMeasuredBeltSpeed, OutfeedMeasuredBeltSpeed);
        }

        /// <summary>
        /// For an OIML checkweigher the tolerance is cleared and the MPE header is left as it was;
        /// otherwise the ranged value is mapped and the header is rebuilt so it shows the new
        /// tolerance.
        /// </summary>
        public void SetTolerance(RangedNumeric tolerance, bool isOimlCheckweigher)
        {
            if (isOimlCheckweigher)
            {
                Tolerance.Value = null;
            }
            else
            {
                Tolerance.MapFromRangedNumeric(tolerance);
                SetToleranceColumnHeader();
            }
        }

        public async Task Initialize(DynamicRepeatabilityDto dynamicRepeatabilityDto, IIndicationObserver indicationObserver, CancellationToken cancellationToken)
        {
            if (dynamicRepeatabilityDto == null)
            {
                throw new ArgumentNullException(nameof(dynamicRepeatabilityDto));
            }

            // Mapping must come first, because the MID header reads MIDTolerance and deviceInfo,
            // which are set during mapping.
            MapPropertiesFromDto(dynamicRepeatabilityDto, indicationObserver);
            SetMIDColumnHeader();

            // Validation runs with CancellationToken.None, so the caller's token cannot cancel it;
            // ConfigureAwait(true) resumes on the captured context before the next step.
            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(true);

            await Initialize(cancellationToken).ConfigureAwait(false);
        }

        public DynamicRepeatabilityIndicationViewModel CreateIndication(DynamicRepeatabilityIndicationSummaryDto indicationDto, IIndicationObserver indicationObserver)
        {
            if (indicationDto == null)
            {
                throw new ArgumentNullException(nameof(indicationDto));
            }

            // Indication view models come from the factory using the DTO value, its state and the
            // device mass unit, so deviceInfo must already be assigned.
            var viewModel = _dynamicRepeatabilityIndicationViewModelFactory.CreateIndication(indicationDto.Value, indicationDto.State, deviceInfo.MassUnitOfMeasure);
            viewModel.AttachObserver(indicationObserver);
            return viewModel;
        }

        public void RestartIndications(IReadOnlyCollection<DynamicRepeatabilityIndicationSummaryDto> indications, IIndicationObserver indicationObserver, ValueChangeEvents raisedEvents = ValueChangeEvents.ValueChanged | ValueChangeEvents.IsChangedChanged)
        {
            if (indications == null)
            {
                throw new ArgumentNullException(nameof(indications));
            }

            // Detaches and releases the old indications and leaves Indications.Value null until
            // SetValue below installs the new collection.
            ClearIndications();
            // ToList forces every indication to be created and attached to the observer now,
            // rather than lazily when the collection is read.
            Collection<DynamicRepeatabilityIndicationViewModel> indicationViewModels = new Collection<DynamicRepeatabilityIndicationViewModel>(indications.Select(x => CreateIndication(x, indicationObserver)).ToList());
            // Registers each new indication as a notifiable, pairing with RemoveNotifiables in
            // ClearIndications.
            indicationViewModels.ForEach(x => AddNotifiables(x));
            // By default both ValueChanged and IsChangedChanged are raised; callers can pass other
            // flags to suppress them.
            Indications.SetValue(indicationViewModels, raisedEvents);
        }

        private void MapPropertiesFromDto(DynamicRepeatabilityDto dto, IIndicationObserver indicationObserver)
        {
            // True only when the setup names the checkweigher type and uses OIML tolerance; a
            // checkweigher without OIML tolerance, or any other type, gives false.
            isOimlCheckweigher = (dto.Setup.AutomaticWeighingType == AutomaticWeighingType.Checkweigher.Name && dto.Setup.IsOimlTolerance);
            deviceInfo = dto.DeviceInfo;
            // Runs after deviceInfo is assigned, because CreateIndication reads the mass unit from
            // it.
            RestartIndications(dto.Execution.Indications, indicationObserver);
            MeasuredBeltSpeed.MapFromRangedNumeric(dto.Execution.MeasuredBeltSpeed);
            InfeedMeasuredBeltSpeed.MapFromRangedNumeric(dto.Execution.InfeedMeasuredBeltSpeed);
            OutfeedMeasuredBeltSpeed.MapFromRangedNumeric(dto.Execution.OutfeedMeasuredBeltSpeed);
            SpeedUnitOfMeasure.Value = dto.DeviceInfo.SpeedUnitOfMeasure;
            // Uses the flag computed above, and runs after deviceInfo is set because the MPE
            // header formatting reads the mass unit.
            SetTolerance(dto.Setup.MPESystematicError, isOimlCheckweigher);
            MIDTolerance.Value = dto.Setup.MIDMPE;
            // Taken from the device's catch-weigher flag, not from the setup weighing type used
            // for isOimlCheckweigher.
            IsCheckweigher.Value = (!dto.DeviceInfo.IsCatchWeigher);
        }

        private void SetToleranceColumnHeader()
        {
            // Fills the translated MPEHeader template with the tolerance value as placeholder 0
            // and the mass unit as placeholder 1, formatted in the current culture; the property
            // has a plain setter, so the explicit notification is what lets bindings see the new
            // header.
            MPEHeader = ChangeableString.Create<DynamicRepeatabilityTranslations>(_translations,
                x => { return string.Format(CultureInfo.CurrentCulture, x.MPEHeader, Tolerance.Value, deviceInfo.MassUnitOfMeasure); });
            RaisePropertyChanged(nameof(MPEHeader));
        }

        private void SetMIDColumnHeader()
        {
            // Same pattern as the MPE header, but it uses the OneFifthTHeader template with
            // MIDTolerance.
            MIDHeader = ChangeableString.Create<DynamicRepeatabilityTranslations>(_translations,
                x => { return string.Format(CultureInfo.CurrentCulture, x.OneFifthTHeader, MIDTolerance.Value, deviceInfo.MassUnitOfMeasure); });
            RaisePropertyChanged(nameof(MIDHeader));
        }


        public DynamicRepeatabilityTestExecutionCandidate CreateCandidate()
        {
            // The belt speed properties themselves are handed over, not their values; each
            // indication builds its own candidate, and the list is wrapped read-only.
            // Indications.Value must not be null here.
            return new DynamicRepeatabilityTestExecutionCandidate
            {
                MeasuredBeltSpeed = MeasuredBeltSpeed,
                InfeedMeasuredBeltSpeed = InfeedMeasuredBeltSpeed,
                OutfeedMeasuredBeltSpeed = OutfeedMeasuredBeltSpeed,
                Indications = Indications.Value.Select(d => d.CreateCandidate()).ToList().AsReadOnly()
            };
        }

        internal Result<Unit, IValidationState> SetData(IEnumerable<DynamicRepeatabilityTestIndicationStateDto> statefullIndications,
            RangedNumeric measuredBeltSpeed,
            RangedNumeric infeedBeltSpeed,
            RangedNumeric outfeedBeltSpeed,
            RangedNumeric tolerance,
            bool indicationsEnabled,
            bool isEnabled)
        {
            // Populate with NoEvents updates both flags without raising change notifications.
            IndicationsEnabled.Populate(indicationsEnabled, ValueChangeEvents.NoEvents);
            IsEnabled.Populate(isEnabled, ValueChangeEvents.NoEvents);
            // Reuses the OIML checkweigher flag from the last MapPropertiesFromDto call.
            SetTolerance(tolerance, isOimlCheckweigher);

            // An empty ranged numeric becomes null; otherwise its rounded value is stored, again
            // without events.
            MeasuredBeltSpeed.SetValue(measuredBeltSpeed.IsEmpty ? null : measuredBeltSpeed.RoundedValue, ValueChangeEvents.NoEvents);
            InfeedMeasuredBeltSpeed.SetValue(infeedBeltSpeed.IsEmpty ? null : infeedBeltSpeed.RoundedValue, ValueChangeEvents.NoEvents);
            OutfeedMeasuredBeltSpeed.SetValue(outfeedBeltSpeed.IsEmpty ? null : outfeedBeltSpeed.RoundedValue, ValueChangeEvents.NoEvents);

            // Each incoming state is routed to the indication whose IndicationId equals the
            // state's Value.Id.
            foreach (var indication in statefullIndications)
            {
                Indications.Value.FirstOrDefault(c => c.IndicationId == indication.Value.Id).SetData(indication);
            }
            // The method returns success without producing a validation failure of its own.
            return ValidationStateBuilder.Pure();
            
        }

        protected override void Dispose(bool disposing)
        {
            // The guard makes the indication disposal run only once, while base.Dispose is still
            // called on every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Mirrors the AddValidables call in the constructor.
                    RemoveValidables(MeasuredBeltSpeed, Indications, InfeedMeasuredBeltSpeed, OutfeedMeasuredBeltSpeed);
                    foreach (DynamicRepeatabilityIndicationViewModel indicationViewModel in Indications.Value)
                    {
                        indicationViewModel.Dispose();
                    }
                }
                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Each indication is detached from its observer, unregistered as a notifiable and returned
        /// to the factory before the collection is dropped.
        /// </summary>
        public void ClearIndications()
        {
            foreach (DynamicRepeatabilityIndicationViewModel indication in Indications.Value)
            {
                indication.DetachObserver();
                RemoveNotifiables(indication);
                _dynamicRepeatabilityIndicationViewModelFactory.Release(indication);
            }
            Indications.Value = null;
        }

        /// <summary>
        /// Performs no work and reports success; the screen's data leaves through CreateCandidate.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }
    }
}
