/*
 * Drives the correction factor step of a staged wizard for one selected lane and conveyor. The
 * view model reads the device settings and initialises correction factors on the backend. It then
 * creates and loads the factor for the selected pair, builds one indication view model per list
 * item, and validates the whole screen. Edits to the global factors, the verification code or any
 * indication are sent as commands through the request courier, and each one triggers a
 * revalidation. That revalidation updates the enabled states and routes errors back to the fields
 * and to the matching indication rows. Switching lane or conveyor removes unused factors and
 * reloads the new pair.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using ISFS.Core;
using NorreRo.AWICC.Master;
using NorreRo.AWICC.Master.ViewModel;
using NorreRo.AWICC.Screens.Conditions.Types;
using NorreRo.Common.Application;
using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.CommonUi.Types;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.ClearCorrectionFactorIndicationAsLeft;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.CreateCorrectionFactor;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.FillCorrectionFactorIndicationAsLeft;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.InitializeCorrectionFactors;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.RemoveCorrectionFactorIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.RemoveUnusedCorrectionFactors;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.UpdateGlobalCorrectionFactorAsFound;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.UpdateGlobalCorrectionFactorAsLeft;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.UpdateVerificationCode;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetCorrectionFactor;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetDefaultCorrectionFactorIndication;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Unit = MediatR.Unit;

namespace NorreRo.AWICC.Screens.CorrectionFactors.ViewModel
{
    /// <summary>
    /// Also registered as the observer of every indication it creates, so that an edit on a row
    /// calls IndicationChanged and revalidates the whole screen.
    /// </summary>
    public class CorrectionFactorViewModel : HubValidableStagedWizardViewModel, ICorrectionFactorIndicationObserver
    {
        private readonly CorrectionFactorTranslations _translations;
        private readonly ICorrectionFactorIndicationFactory _correctionFactorIndicationFactory;
        private readonly IDeviceSettingsService _deviceSettingsService;
        private readonly IValidatableStateManager<CorrectionFactorDto> _stateManager;
        private readonly IDialogService _dialogService;
        private bool _disposed;
        /// <summary>
        /// Set only by SetStates from the backend's evaluated state, and combined in
        /// CanAddIndication with the row validity and the weigher flag.
        /// </summary>
        private bool _canAddIndication;

        /// <summary>
        /// Lane and conveyor numbers are 1-based, matching the ranges built in Init, so 1 is the
        /// first entry of each list.
        /// </summary>
        private const int defaultConveyor = 1;
        private const int defaultLane = 1;
        private RelayAsyncCommand _addCorrectionFactorIndicationCommand;
        /// <summary>
        /// Loaded in Init and read later by GetCorrectionFactor for SkipAsFound, so no validation
        /// may run before Init has completed.
        /// </summary>
        private DeviceSettingsReadModel _deviceSettings;
        private RelayAsyncCommand<CorrectionFactorIndicationViewModel> _removeCorrectionFactorIndicationCommand;
        private ICommand _sortCorrectionFactorsCommand;

        public IChangeableString BeltDirectionDescription { get; private set; }
        public ViewModelPropertyEx<int?> VerificationCode { get; }
        public NumericDecimalViewModelPropertyEx GlobalCorrectionFactorAsFound { get; }
        public NumericDecimalViewModelPropertyEx GlobalCorrectionFactorAsLeft { get; }
        public NumericViewModelPropertyEx<decimal> RecommendedCorrectionFactor { get; }
        public ViewModelPropertyEx<SortableObservableCollection<CorrectionFactorIndicationViewModel>> CorrectionFactorIndications { get; }
        /// <summary>
        /// Compares the wizard stage name with the AsFound stage name, so this is false for any
        /// other stage.
        /// </summary>
        public bool IsAsFound => Stage == CertificateStage.AsFound.Name;
        public ICommand AddCorrectionFactorIndicationCommand
        {
            get
            {
                // Lazily created once and then reused; its CanExecute delegates to
                // CanAddIndication on every query.
                return _addCorrectionFactorIndicationCommand ?? (_addCorrectionFactorIndicationCommand =
                           new RelayAsyncCommand(() => AddCorrectionFactorIndication(default(CancellationToken)), () => CanAddIndication()));
            }
        }

        /// <summary>
        /// Adding is allowed only when the backend permits it, every existing row is valid and
        /// IsCheckWeigher is false. For example, one invalid row disables the add button until it
        /// is corrected.
        /// </summary>
        private bool CanAddIndication()
        {
            return _canAddIndication && CorrectionFactorIndications.Value.All(x => x.IsValid) &&
                   !IsCheckWeigher.Value;
        }

        /// <summary>
        /// Uses the non-short-circuit operator, so the base validity is evaluated even when a row
        /// is invalid.
        /// </summary>
        public override bool IsValid => CorrectionFactorIndications.Value.All(c => c.IsValid) & base.IsValid;

        public ICommand RemoveCorrectionFactorIndicationCommand
        {
            get
            {
                // Caches the command on first access; its CanExecute blocks removal while
                // IsCheckWeigher is true.
                return _removeCorrectionFactorIndicationCommand = _removeCorrectionFactorIndicationCommand ??
                    new RelayAsyncCommand<CorrectionFactorIndicationViewModel>(vm => RemoveCorrectionFactorIndication(vm.Id, default(CancellationToken)), _ => !IsCheckWeigher.Value);
            }
        }

        public ICommand ClearIndicationAsLeftCommand { get; }

        public ICommand FillIndicationAsLeftCommand { get; }

        public ICommand SortCorrectionFactorsCommand
        {
            get
            {
                // Lazily created and cached; sorting itself is skipped while the screen is
                // invalid.
                return _sortCorrectionFactorsCommand = _sortCorrectionFactorsCommand ??
                    new RelayCommand(SortCorrectionFactors);
            }
        }

        public ViewModelProperty<bool> ItemAddedManually { get; } = new ViewModelProperty<bool>();

        public ViewModelProperty<IReadOnlyCollection<int>> Lanes { get; } = new ViewModelProperty<IReadOnlyCollection<int>>();

        public ViewModelProperty<IReadOnlyCollection<int>> Conveyors { get; } = new ViewModelProperty<IReadOnlyCollection<int>>();

        public ViewModelProperty<bool> IsCheckWeigher { get; } = new ViewModelProperty<bool>();

        public ViewModelProperty<int> SelectedLaneNumber { get; } = new ViewModelProperty<int>();

        public ViewModelProperty<int> SelectedConveyorNumber { get; } = new ViewModelProperty<int>();

        public ViewModelProperty<bool> IsEnabled { get; } = new ViewModelProperty<bool>();

        public ViewModelProperty<bool> IsGlobalCorrectionFactor { get; set; } = new ViewModelProperty<bool>();

        public ViewModelProperty<string> CorrectionFactorType { get; set; } = new ViewModelProperty<string>();

        public ViewModelProperty<bool> IsGlobalAsFoundApplicable { get; } = new ViewModelProperty<bool>();

        /// <summary>
        /// The base class receives translations?.Title before the null checks below, so a null
        /// translations argument reaches the base as a null title and then fails with
        /// ArgumentNullException.
        /// </summary>
        public CorrectionFactorViewModel(CorrectionFactorTranslations translations, ILogger logger,
            IRequestCourier requestCourier, IValidatableStateManager<CorrectionFactorDto> validatableStateManager,
            ICorrectionFactorIndicationFactory correctionFactorIndicationFactory, IDeviceSettingsService deviceSettingsService,
            IHeaderModel headerModel, IDialogService dialogService, MasterTranslations masterTranslations) :
            base(headerModel, logger, requestCourier, masterTranslations, translations?.Title)
        {
            _stateManager = validatableStateManager ?? throw new ArgumentNullException(nameof(validatableStateManager));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _correctionFactorIndicationFactory = correctionFactorIndicationFactory ??
                throw new ArgumentNullException(nameof(correctionFactorIndicationFactory));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            GlobalCorrectionFactorAsFound = new NumericDecimalViewModelPropertyEx(nameof(GlobalCorrectionFactorAsFound), translations);
            GlobalCorrectionFactorAsLeft = new NumericDecimalViewModelPropertyEx(nameof(GlobalCorrectionFactorAsLeft), translations);
            RecommendedCorrectionFactor = new NumericDecimalViewModelPropertyEx(nameof(RecommendedCorrectionFactor), translations);
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            VerificationCode =
                new ViewModelPropertyEx<int?>(nameof(VerificationCode), translations);

            // Starts with an empty collection so that validity checks and CanAddIndication can
            // enumerate it before Init loads any data.
            CorrectionFactorIndications =
                new ViewModelPropertyEx<SortableObservableCollection<CorrectionFactorIndicationViewModel>>(
                    new SortableObservableCollection<CorrectionFactorIndicationViewModel>(Enumerable.Empty<CorrectionFactorIndicationViewModel>()),
                    "CorrectionFactor", translations);

            // Fill and clear act on the row passed as the command parameter, identified by its Id,
            // and are disabled while IsCheckWeigher is true.
            FillIndicationAsLeftCommand =
                new RelayAsyncCommand<CorrectionFactorIndicationViewModel>(
                    vm => FillIndicationAsLeft(vm.Id, default(CancellationToken)), _ => !IsCheckWeigher.Value);
            ClearIndicationAsLeftCommand =
                new RelayAsyncCommand<CorrectionFactorIndicationViewModel>(
                    vm => ClearIndicationAsLeft(vm.Id, default(CancellationToken)), _ => !IsCheckWeigher.Value);
        }

        /// <summary>
        /// Order matters: device settings must load before the lane and conveyor ranges, the belt
        /// text and the DTO snapshot can use them. The default selections are set before any
        /// handler is attached, so setting them here cannot reach these handlers. Initialisation on
        /// the backend precedes RefreshData, which creates and loads the factor for the default
        /// pair.
        /// </summary>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            await base.Init(cancellationToken).ConfigureAwait(false);
            _deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            // The text is rebuilt from the translation template with the belt direction and speed
            // unit, so it follows language changes.
            BeltDirectionDescription = ChangeableString.Create(_translations,
                translations => string.Format(CultureInfo.CurrentCulture,
                    translations.BeltDirectionDescription, _deviceSettings.BeltDirection,
                    _deviceSettings.SpeedUnitOfMeasure));

            // Builds lane numbers from 1 to NumberOfLanes; for example, 3 lanes gives [1, 2, 3],
            // and 0 lanes gives an empty list.
            Lanes.SetValue(new List<int>(Enumerable.Range(1, _deviceSettings.NumberOfLanes)));
            Conveyors.SetValue(new List<int>(Enumerable.Range(1, _deviceSettings.Conveyors.Count)));
            // Stores the negation of the IsCatchWeigher setting; when this ends up true, add,
            // remove, fill and clear are all disabled.
            IsCheckWeigher.Value = !_deviceSettings.IsCatchWeigher;
            SelectedLaneNumber.SetValue(defaultLane);
            SelectedConveyorNumber.SetValue(defaultConveyor);
            // BeforeChange lets an invalid screen veto a switch, while AfterValueChange reloads
            // data once a switch has gone through.
            SelectedLaneNumber.BeforeChange += SelectedConveyorLaneNumber_BeforeChange;
            SelectedConveyorNumber.BeforeChange += SelectedConveyorLaneNumber_BeforeChange;
            SelectedLaneNumber.AfterValueChange += SelectedLaneConveyorItemChanged_AfterValueChange;
            SelectedConveyorNumber.AfterValueChange +=
                SelectedLaneConveyorItemChanged_AfterValueChange;
            GlobalCorrectionFactorAsFound.AfterValueChange += GlobalCorrectionFactorAsFound_AfterValueChange;
            GlobalCorrectionFactorAsLeft.AfterValueChange += GlobalCorrectionFactorAsLeft_AfterValueChange;
            VerificationCode.AfterValueChange += VerificationCode_AfterValueChange;

            await RequestCourier.Send(new InitializeCorrectionFactorsCommand(), cancellationToken).ConfigureAwait(false);
            await RefreshData(cancellationToken).ConfigureAwait(false);
            // Registered only after the first refresh, so the validation aggregate covers fields
            // and rows that already hold loaded values.
            AddValidables(GlobalCorrectionFactorAsFound, CorrectionFactorIndications,
                GlobalCorrectionFactorAsLeft, VerificationCode);
            AddNotifiables(CorrectionFactorIndications);
        }

        /// <summary>
        /// Persists the verification code for the selected pair. Finally runs revalidation whether
        /// the command succeeds or fails, so error display and enabled states stay current.
        /// </summary>
        private async void VerificationCode_AfterValueChange(object sender, AfterValueChangeEventArgs<int?> e)
        {
            await RequestCourier.Send(new UpdateCorrectionFactorVerificationCodeCommand(SelectedConveyorNumber.Value,
                    SelectedLaneNumber.Value, VerificationCode.Value)).Finally(c => ValidateAndCalculateStateDataAsync())
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Only an invalid screen prompts. Answering no cancels the lane or conveyor change, which
        /// keeps the user's unsaved edits. Answering yes lets the switch proceed, and the
        /// after-change handler then reloads.
        /// </summary>
        private void SelectedConveyorLaneNumber_BeforeChange(object sender, BeforeChangeEventArgs<int> e)
        {
            if (!IsValid)
            {
                if (!_dialogService.ShowYesNoDialog(
                    ChangeableString.Create(_translations, t => t.CorrectionFactorAbandonTitle),
                    ChangeableString.Create(_translations, t => t.CorrectionFactorAbandonDescription),
                    ChangeableString.Create(_translations, t => t.CorrectionFactorAbandonYesOption),
                    ChangeableString.Create(_translations, t => t.CorrectionFactorAbandonNoOption)))
                {
                    e.CancelChange = true;
                }
            }
        }

        /// <summary>
        /// Sends the new as-found global value for the selected lane and conveyor, then revalidates
        /// regardless of the outcome.
        /// </summary>
        private async void GlobalCorrectionFactorAsFound_AfterValueChange(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            await RequestCourier
                .Send(new UpdateGlobalCorrectionFactorAsFoundCommand(SelectedLaneNumber.Value, SelectedConveyorNumber.Value,
                    GlobalCorrectionFactorAsFound.Value)).Finally(c => ValidateAndCalculateStateDataAsync())
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Same flow as the as-found handler, but it writes the as-left global value.
        /// </summary>
        private async void GlobalCorrectionFactorAsLeft_AfterValueChange(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            await RequestCourier
                .Send(new UpdateGlobalCorrectionFactorAsLeftCommand(SelectedLaneNumber.Value,
                    SelectedConveyorNumber.Value, GlobalCorrectionFactorAsLeft.Value))
                .Finally(c => ValidateAndCalculateStateDataAsync()).ConfigureAwait(false);
        }

        /// <summary>
        /// Carries the current wizard stage with the lane and conveyor so that the backend creates
        /// the factor for that stage.
        /// </summary>
        private CreateCorrectionFactorCommand CreateCorrectionFactorCommand(int laneNumber, int conveyorNumber)
        {
            return new CreateCorrectionFactorCommand(new CreateCorrectionFactorDto(laneNumber, conveyorNumber), Stage);
        }

        /// <summary>
        /// Unused factors are removed before RefreshData creates and loads the factor for the newly
        /// selected lane and conveyor.
        /// </summary>
        private async void SelectedLaneConveyorItemChanged_AfterValueChange(object sender, AfterValueChangeEventArgs<int> e)
        {
            await RequestCourier.Send(new RemoveUnusedCorrectionFactorsCommand()).ConfigureAwait(false);
            await RefreshData().ConfigureAwait(false);
        }


        /// <summary>
        /// When no DTO is given, a snapshot of the current screen is built and also assigned to
        /// dto, so the lambdas below validate and apply the same object. Finally applies the states
        /// and registers the results on both success and failure. The caller receives only success
        /// or the validation state.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> ValidateAndCalculateStateDataAsync(CorrectionFactorDto dto = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            CorrectionFactorDto dtoToValidate = dto ?? (dto = GetCorrectionFactor());
            return await ValidationStateBuilder.Pure(dtoToValidate)
                .Map(async _ => await _stateManager.ValidateWithObjectStateEvaluation(dto, cancellationToken)
                    .Map(_ => dto)
                    .Finally((res) =>
                    {
                        SetStates(dto);
                        return RegisterValidationResults(res);
                    }))
                .AsUnit().ConfigureAwait(false);
        }

        /// <summary>
        /// Copies the backend's evaluated state onto the screen. Null flags count as false, so a
        /// null DynamicTestExists still allows adding when AddEnabled is true. An existing dynamic
        /// test disables both adding and the screen.
        /// </summary>
        private void SetStates(CorrectionFactorDto dto)
        {
            IsGlobalCorrectionFactor.Value = dto.CurrentState.IsGlobalCorrectionFactor;
            IsGlobalAsFoundApplicable.Value = dto.CurrentState.IsGlobalAsFoundApplicable;
            _canAddIndication = !dto.CurrentState.DynamicTestExists.GetValueOrDefault() &&
                                dto.CurrentState.ActionsState.AddEnabled;
            Lanes.IsEnabled = dto.CurrentState.LaneConveyorState.LaneEnabled.GetValueOrDefault();
            Conveyors.IsEnabled = dto.CurrentState.LaneConveyorState.ConveyorEnabled.GetValueOrDefault();
            // Each row receives the list item with the same Id, or null when the evaluated DTO has
            // no matching item.
            CorrectionFactorIndications.Value.ForEach(vm =>
                vm.SetState(dto.CorrectionFactorListItems.FirstOrDefault(c => c.Id == vm.Id)));
            IsEnabled.SetValue(!dto.CurrentState.DynamicTestExists.GetValueOrDefault());
        }

        /// <summary>
        /// Pushes one result onto every validated field. The global factors use numeric
        /// registration, and the recommended value updates only after focus leaves the field.
        /// </summary>
        private Result<CorrectionFactorDto, IValidationState> RegisterValidationResults(
            Result<CorrectionFactorDto, IValidationState> result)
        {
            GlobalCorrectionFactorAsFound.RegisterNumericValidatedResult(result,
                c => c.GlobalCorrectionFactorAsFound);
            GlobalCorrectionFactorAsLeft.RegisterNumericValidatedResult(result,
                c => c.GlobalCorrectionFactorAsLeft);
            RecommendedCorrectionFactor.RegisterValidatedResult(result,
                c => c.RecommendedGlobalCorrectionFactor, ValueChangeEvents.AfterLostFocus);
            VerificationCode.RegisterValidatedResult(result, c => c.VerificationCode);
            CorrectionFactorIndications.RegisterNotifiedResult(result.AsUnit());
            // For a failed result, each row receives only those errors whose Attributes contain
            // that row's Id. For example, an error tagged with row A's Id marks row A and no other
            // row.
            CorrectionFactorIndications.Value.ForEach(vm =>
                result.TapErrorIf(
                    c => c.ToErrors().Any(d =>
                         d.Attributes.Contains(vm.Id.Value)),
                _=>vm.RegisterValidatedResult(ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Zero<CorrectionFactorIndicationDto>(), result.Error.ToErrors().Where(d => d.Attributes.Contains(vm.Id.Value))))));
              // Returned unchanged so that the Finally chain in ValidateAndCalculateStateDataAsync
              // yields the same result.
              return result;
        }

        /// <summary>
        /// Fetches default values from the backend and builds a row view model for the selected
        /// lane, conveyor and stage. The existing rows are sorted before the new row is appended,
        /// so the new row stays last until the next sort. The screen is then revalidated with a
        /// snapshot that includes the new row.
        /// </summary>
        private async Task AddCorrectionFactorIndication(CancellationToken cancellationToken)
        {
            ItemAddedManually.Value = true;
            await RequestCourier.Send(new GetDefaultCorrectionFactorIndicationQuery(), cancellationToken)
                .Map(def => _correctionFactorIndicationFactory.CreateCorrectionFactorViewModel(RequestCourier,
                    SelectedLaneNumber.Value, SelectedConveyorNumber.Value, Stage, _translations, def,
                    this)).Tap(SortCorrectionFactors).Tap(CorrectionFactorIndications.Value.Add)
                .Check(data => ValidateAndCalculateStateDataAsync(GetCorrectionFactor(),
                    cancellationToken))
                .ConfigureAwait(false);
        }

        private void SortCorrectionFactors()
        {
            if (!IsValid)
            {
                return;
            }

            // Orders rows by weight, smallest first.
            CorrectionFactorIndications.Value.Sort(c => c.Weight.Value, ListSortDirection.Ascending);
        }


        /// <summary>
        /// The local row is released and removed when the backend succeeds, and also when it
        /// reports that the element no longer exists, so the list drops rows already gone on the
        /// backend. A full refresh follows in every case and reloads the list from the backend.
        /// </summary>
        private async Task RemoveCorrectionFactorIndication(Guid cfId, CancellationToken cancellationToken)
        {
            await RequestCourier.Send(
                new RemoveCorrectionFactorIndicationCommand(SelectedLaneNumber.Value, SelectedConveyorNumber.Value,
                    cfId), cancellationToken).Finally(async res =>
            {
                if (res.IsSuccess || res.Error.ToErrors().Any(c => c.ErrorCode == "element.does.not.exist.in.collection"))
                {
                    var vm =
                        CorrectionFactorIndications.Value.FirstOrDefault(c => c.Id.Value == cfId);
                    if (vm != null)
                    {
                        // The factory releases the row before it leaves the collection, matching
                        // the release done in ReleaseIndications.
                        _correctionFactorIndicationFactory.Release(vm);
                        CorrectionFactorIndications.Value.Remove(vm);
                    }
                }

                  await RefreshData(cancellationToken).ConfigureAwait(false);
                return res;
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Refreshes only when the backend command succeeds; on failure the screen keeps its
        /// current values.
        /// </summary>
        private async Task ClearIndicationAsLeft(Guid cfId, CancellationToken cancellationToken)
        {

            await RequestCourier.Send(
                    new ClearCorrectionFactorIndicationAsLeftCommand(SelectedLaneNumber.Value, SelectedConveyorNumber.Value,
                        cfId), cancellationToken).Tap(data => RefreshData(cancellationToken))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Mirrors ClearIndicationAsLeft, and the refresh runs only on success.
        /// </summary>
        private async Task FillIndicationAsLeft(Guid cfId, CancellationToken cancellationToken)
        {
            await RequestCourier.Send(
                    new FillCorrectionFactorIndicationAsLeftCommand(SelectedLaneNumber.Value, SelectedConveyorNumber.Value,
                        cfId), cancellationToken).Tap(data => RefreshData(cancellationToken))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Builds a DTO snapshot of the current screen values for validation. A null recommended
        /// value stays null rather than being wrapped, and SkipAsFound comes from the device
        /// settings loaded in Init.
        /// </summary>
        private CorrectionFactorDto GetCorrectionFactor()
        {
            return new CorrectionFactorDto
                {
                    CorrectionFactorListItems = CorrectionFactorIndications.Value.Select(c => c.GetCorrectionFactorIndication()).ToList().AsReadOnly(),
                    GlobalCorrectionFactorAsFound = Numeric.Create(GlobalCorrectionFactorAsFound.Value),
                    VerificationCode = VerificationCode.Value,
                    RecommendedGlobalCorrectionFactor = RecommendedCorrectionFactor.Value == null ? null : Numeric.Create(RecommendedCorrectionFactor.Value),
                    GlobalCorrectionFactorAsLeft = Numeric.Create(GlobalCorrectionFactorAsLeft.Value),
                    CorrectionFactorType = CorrectionFactorType.Value,
                    ConveyorNumber = SelectedConveyorNumber.Value,
                    SkipAsFound = _deviceSettings.SkipAsFound
                };
        }

        /// <summary>
        /// Each step runs only when the previous one succeeded. The factor for the selected lane
        /// and conveyor is created, then fetched for the current stage. The fetched data is shown,
        /// and the screen is revalidated from that new display.
        /// </summary>
        public async Task RefreshData(CancellationToken cancellationToken = default(CancellationToken))
        {
            await RequestCourier
                .Send(CreateCorrectionFactorCommand(SelectedLaneNumber.Value, SelectedConveyorNumber.Value),
                    cancellationToken)
                .Bind(_ => RequestCourier.Send(
                    new GetCorrectionFactorQuery(SelectedLaneNumber.Value, SelectedConveyorNumber.Value,
                        Stage), cancellationToken)).Tap(RefreshIndications)
                .Check(data => ValidateAndCalculateStateDataAsync(GetCorrectionFactor(), cancellationToken))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Previous rows are released before being replaced. A null DTO or an empty item list
        /// produces an empty collection, and a null DTO also sets every field to null.
        /// </summary>
        public void RefreshIndications(CorrectionFactorDto correctionFactor)
        {
            ReleaseIndications();
            GlobalCorrectionFactorAsFound.SetValue(correctionFactor?.GlobalCorrectionFactorAsFound);
            VerificationCode.SetValue(correctionFactor?.VerificationCode);
            GlobalCorrectionFactorAsLeft.SetValue(correctionFactor?.GlobalCorrectionFactorAsLeft);
            RecommendedCorrectionFactor.SetValue(correctionFactor?.RecommendedGlobalCorrectionFactor);
            CorrectionFactorType.SetValue(correctionFactor?.CorrectionFactorType);
            // Each row is created with this view model as its observer, so later edits revalidate
            // through IndicationChanged.
            CorrectionFactorIndications.Value = correctionFactor != null && correctionFactor.CorrectionFactorListItems.Count>0 
                ? new SortableObservableCollection<CorrectionFactorIndicationViewModel>(correctionFactor?.CorrectionFactorListItems
                .Select(cfDto => _correctionFactorIndicationFactory.CreateCorrectionFactorViewModel(RequestCourier,
                    SelectedLaneNumber.Value, SelectedConveyorNumber.Value, Stage, _translations, cfDto,
                    this)).ToList()):
                new SortableObservableCollection<CorrectionFactorIndicationViewModel>(Enumerable.Empty<CorrectionFactorIndicationViewModel>());
        }

        private void ReleaseIndications()
        {
            // Null-conditional so that it is harmless when the property or its collection is not
            // set.
            CorrectionFactorIndications?.Value?.ForEach(_correctionFactorIndicationFactory.Release);
        }


        /// <summary>
        /// The wizard can leave this step only when the removal of unused correction factors
        /// succeeds.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            var res = await RequestCourier.Send(new RemoveUnusedCorrectionFactorsCommand(), cancellationToken).ConfigureAwait(false);
            return res.IsSuccess;
        }
        /// <summary>
        /// Observer callback from an indication row; it revalidates the whole screen from a fresh
        /// snapshot.
        /// </summary>
        public async Task IndicationChanged(Guid id, CancellationToken cancellationToken)
        {
            await ValidateAndCalculateStateDataAsync(null, cancellationToken).ConfigureAwait(false);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag keeps unsubscription and release to the first disposing call; the base
            // class is disposed on every call.
            if (!_disposed && disposing)
            {
                SelectedConveyorNumber.AfterValueChange -= SelectedLaneConveyorItemChanged_AfterValueChange;
                SelectedLaneNumber.AfterValueChange -= SelectedLaneConveyorItemChanged_AfterValueChange;
                GlobalCorrectionFactorAsFound.AfterValueChange -= GlobalCorrectionFactorAsFound_AfterValueChange;
                GlobalCorrectionFactorAsLeft.AfterValueChange -= GlobalCorrectionFactorAsLeft_AfterValueChange;
                SelectedLaneNumber.BeforeChange -= SelectedConveyorLaneNumber_BeforeChange;
                SelectedConveyorNumber.BeforeChange -= SelectedConveyorLaneNumber_BeforeChange;
                ReleaseIndications();
            }

            _disposed = true;
            base.Dispose(disposing);
        }
    }
}
