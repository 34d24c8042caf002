/*
 * Drives the electrical components step of a wizard. It creates seven section view models through
 * the screen element factory, fills them from stored data, validates them and saves them. Init
 * first loads each section's option lists in parallel. It then sends the stored components through
 * ValidateAndSetDataAsync, which runs the state manager, pushes the evaluated DTO into the
 * sections, validates, hands the one result to every section and saves on success. After Init,
 * each element change and each device configuration fetch re-enters ValidateAndSetDataAsync with
 * the sections' current values.
 */
using NorreRo.AWICC.Screens.ElectricalComponents.ViewModel.Sections;
using NorreRo.Common.Application;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetElectricalComponents;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;

namespace NorreRo.AWICC.Screens.ElectricalComponents.ViewModel
{
    public class ElectricalComponentsViewModel : HubValidableWizardViewModel
    {
        private readonly IScreenElementFactory _screenElementFactory;
        private readonly IDirectConnectionService _directConnectionService;
        private readonly IDataValidator<ElectricalComponentDto> _dataValidator;
        private readonly IStateManager<ElectricalComponentDto> _stateManager;
        private readonly IMediator _mediator;
        private bool _isDisposed = false;
        /// <summary>
        /// False until SetData copies LMDCEnabled from an evaluated DTO. It is the only input to
        /// the load command's CanExecute, so the device fetch stays disabled until data with the
        /// flag set has been loaded.
        /// </summary>
        private bool _enableLMDC = false;
        private ICommand? _loadElectricalConfigurationCommand;

        public SystemControlTypeViewModel SystemControlTypeViewModel { get; }
        public IpcViewModel IpcViewModel { get; }
        public RtcViewModel RtcViewModel { get; }
        public TerminalViewModel TerminalViewModel { get; }
        public MotorViewModel MotorViewModel { get; }
        public LoadcellViewModel LoadcellViewModel { get; }
        public JunctionBoxViewModel JunctionBoxViewModel { get; }
        public ICommand LoadElectricalConfigurationCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same RelayCommand
                // instance. The CanExecute lambda reads _enableLMDC each time it is queried rather
                // than capturing the value at creation.
                return _loadElectricalConfigurationCommand ?? (_loadElectricalConfigurationCommand = new RelayCommand(LoadElectricalConfiguration, () => _enableLMDC));
            }
        }
        public ElectricalComponentsViewModel(ILogger logger, IScreenElementFactory screenElementFactory, IMediator mediator, IDirectConnectionService directConnectionService,
            ElectricalComponentsTranslation translations, IDataValidator<ElectricalComponentDto> dataValidator, IStateManager<ElectricalComponentDto> stateManager) : base(logger, translations)
        {
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            _stateManager = stateManager ?? throw new ArgumentNullException(nameof(stateManager));
            _screenElementFactory = screenElementFactory;
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _directConnectionService = directConnectionService ?? throw new ArgumentNullException(nameof(directConnectionService));
            // Each key string names the element to the factory. Every instance created here is
            // released again in Dispose.
            SystemControlTypeViewModel = screenElementFactory.CreateElement<SystemControlTypeViewModel>("ELECTRICAL-COMPONENTS-SYSTEMCONTROLTYPE");
            IpcViewModel = screenElementFactory.CreateElement<IpcViewModel>("ELECTRICAL-COMPONENTS-IPC");
            RtcViewModel = screenElementFactory.CreateElement<RtcViewModel>("ELECTRICAL-COMPONENTS-RTC");
            TerminalViewModel = screenElementFactory.CreateElement<TerminalViewModel>("ELECTRICAL-COMPONENTS-TERMINAL");
            MotorViewModel = screenElementFactory.CreateElement<MotorViewModel>("ELECTRICAL-COMPONENTS-MOTOR");
            LoadcellViewModel = screenElementFactory.CreateElement<LoadcellViewModel>("ELECTRICAL-COMPONENTS-LOADCELL");
            JunctionBoxViewModel = screenElementFactory.CreateElement<JunctionBoxViewModel>("ELECTRICAL-COMPONENTS-JUNCTIONBOX");
            // The same seven sections are removed in Dispose, so a section added here must also be
            // added there and to the release calls.
            AddValidables(SystemControlTypeViewModel, IpcViewModel, RtcViewModel, TerminalViewModel, MotorViewModel, LoadcellViewModel, JunctionBoxViewModel);
        }

        /// <summary>
        /// Attached at the end of Init. On any element change it rebuilds the DTO from the
        /// sections, revalidates and saves if valid. It passes default, so this validate-and-save
        /// cannot be cancelled.
        /// </summary>
        private async void ElectricalComponentsViewModel_ElementChanged(object sender, ElementChangedEventArgs e)
        {
            await ValidateAndSetDataAsync(GetElectricalComponentsData(), default).ConfigureAwait(false);
        }

        private void LoadElectricalConfiguration()
        {
            // The device data arrives later through the MapDataFromLMDC callback. Nothing returned
            // by this call is awaited here, and the fetch gets CancellationToken.None.
            _directConnectionService.FetchDeviceElectricalConfiguration(MapDataFromLMDC, CancellationToken.None);
        }

        /// <summary>
        /// Every read goes through ?., so a missing Configuration or a missing sub-part passes null
        /// to SetValue instead of throwing.
        /// </summary>
        private async Task MapDataFromLMDC(DeviceElectricalConfigurationDto dto)
        {
            IpcViewModel.Manufacturer.SetValue(dto.Configuration?.IndustrialPc?.Manufacturer);
            IpcViewModel.Model.SetValue(dto.Configuration?.IndustrialPc?.Model);
            IpcViewModel.OperatingSystem.SetValue(dto.Configuration?.IndustrialPc?.OperatingSystem);
            IpcViewModel.OperationSystemRevision.SetValue(dto.Configuration?.IndustrialPc?.OperatingSystemRevision);
            IpcViewModel.AppSoftVersion.SetValue(dto.Configuration?.IndustrialPc?.ApplicationSoftwareVersion);
            RtcViewModel.Model.SetValue(dto.Configuration?.RealTimeController?.Model);
            RtcViewModel.Version.SetValue(dto.Configuration?.RealTimeController?.VersionRevision);
            // The two flags arrive as strings and are applied only when bool.TryParse succeeds.
            // For example, "True" or "false" set the value, while null, "1" or "yes" leave the
            // current value as it is.
            if (bool.TryParse(dto.Configuration?.RealTimeController?.IOExtension, out bool ioExtension))
                RtcViewModel.IoExtension.SetValue(ioExtension);
            if (bool.TryParse(dto.Configuration?.RealTimeController?.FIMModule, out bool fimModule))
                RtcViewModel.FimModule.SetValue(fimModule);
            // Only the fields the device reports are written here. The Terminal and SystemControl
            // sections, and the load cell's serial number and firmware version, keep their current
            // values.
            MotorViewModel.Manufacturer.SetValue(dto.Configuration?.Motor?.Manufacturer);
            MotorViewModel.Model.SetValue(dto.Configuration?.Motor?.Model);
            LoadcellViewModel.Manufacturer.SetValue(dto.Configuration?.LoadCell?.Manufacturer);
            LoadcellViewModel.Model.SetValue(dto.Configuration?.LoadCell?.Model);
            LoadcellViewModel.Type.SetValue(dto.Configuration?.LoadCell?.Type);
            JunctionBoxViewModel.Type.SetValue(dto.Configuration?.JunctionBox?.Type);
            MotorViewModel.VFDManufacturer.SetValue(dto.Configuration?.Motor?.VFDManufacturer);
            MotorViewModel.VFDModel.SetValue(dto.Configuration?.Motor?.VFDModel);

            // Revalidates the values just written and saves them if they pass.
            await ValidateAndSetDataAsync(GetElectricalComponentsData(), default).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the sections' current values and returns true whatever their validation state, so
        /// Accept itself never blocks the wizard.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            var command = new SetElectricalComponentCommand()
            {
                ElectricalComponents = GetElectricalComponentsData()
            };
            await _mediator.Send(command, cancellationToken).ConfigureAwait(false);
            return true;
        }
        protected override async Task Init(CancellationToken cancellationToken)
        {
            // The sections' option lists are loaded first, so the stored values find their options.
            await Task.WhenAll(SystemControlTypeViewModel.Initialize(cancellationToken), IpcViewModel.Initialize(cancellationToken),
                RtcViewModel.Initialize(cancellationToken), TerminalViewModel.Initialize(cancellationToken), MotorViewModel.Initialize(cancellationToken),
                LoadcellViewModel.Initialize(cancellationToken), JunctionBoxViewModel.Initialize(cancellationToken)).ConfigureAwait(true);
            // The stored record passes through ValidateAndSetDataAsync, so it reaches the sections
            // only after the state manager has evaluated it. A stored record that passes
            // validation is sent straight back with SetElectricalComponentCommand.
            await _mediator.Send(new GetElectricalComponentsQuery(), cancellationToken)
                .Map(ecData => ValidateAndSetDataAsync(ecData, cancellationToken))
                .Tap(() => { }).ConfigureAwait(false);
            // Attached after loading, so the loaded values are not saved back as edits.
            ElementChanged += ElectricalComponentsViewModel_ElementChanged;
        }
        /// <summary>
        /// Returns whether validation passed, and a null argument falls back to the sections'
        /// current values. The state manager's evaluated copy is what reaches the sections, while
        /// validation runs on the argument as passed. The save sends whatever the sections hold
        /// after SetData, so these three can differ.
        /// </summary>
        public async Task<bool> ValidateAndSetDataAsync(ElectricalComponentDto electricalComponents, CancellationToken cancellationToken)
        {
            electricalComponents ??= GetElectricalComponentsData();
            var registry = await _stateManager.EvaluateObjectState(electricalComponents, cancellationToken).ConfigureAwait(false);
            SetData(registry);
            // One result object goes to all seven sections, and each section passes it on to its
            // own properties.
            Result<Unit, IValidationState> resp = await _dataValidator.ValidateAsync(electricalComponents, cancellationToken).ConfigureAwait(true);
            SystemControlTypeViewModel.RegisterValidationResult(resp);
            LoadcellViewModel.RegisterValidationResult(resp);
            MotorViewModel.RegisterValidationResult(resp);
            JunctionBoxViewModel.RegisterValidationResult(resp);
            TerminalViewModel.RegisterValidationResult(resp);
            IpcViewModel.RegisterValidationResult(resp);
            RtcViewModel.RegisterValidationResult(resp);
            // Only a passing validation triggers a save. A failing one leaves the stored record
            // unchanged and makes the method return false.
            if (resp.IsSuccess)
            {
                await _mediator.Send(new SetElectricalComponentCommand()
                {
                    ElectricalComponents = GetElectricalComponentsData()
                }, cancellationToken).ConfigureAwait(false);
            }
            return resp.IsSuccess;
        }

        /// <summary>
        /// A null argument leaves every section and _enableLMDC unchanged. SystemControl, Motor,
        /// Loadcell and JunctionBox are dereferenced directly, so they must be non-null whenever
        /// ecData is.
        /// </summary>
        private void SetData(ElectricalComponentDto? ecData)
        {
            if (ecData != null)
            {
                SystemControlTypeViewModel.SetData(ecData.SystemControl.Type);
                IpcViewModel.SetData(ecData.Ipc);
                RtcViewModel.SetData(ecData.Rtc);
                TerminalViewModel.SetData(ecData.Terminal);
                MotorViewModel.SetData(ecData.Motor.Manufacturer, ecData.Motor.Model, ecData.Motor.VFDManufacturer, ecData.Motor.VFDModel);
                LoadcellViewModel.SetData(ecData.Loadcell.Manufacturer, ecData.Loadcell.Model, ecData.Loadcell.Type, ecData.Loadcell.SerialNumber, ecData.Loadcell.FirmwareVersion);
                JunctionBoxViewModel.SetData(ecData.JunctionBox.Type);
                _enableLMDC = ecData.LMDCEnabled;
            }
        }

        /// <summary>
        /// Builds a new DTO on every call from each section's data property. Nothing is cached, so
        /// the DTO reflects the sections at the moment of the call.
        /// </summary>
        private ElectricalComponentDto GetElectricalComponentsData()
        {
            var electricalComponentDto = new ElectricalComponentDto()
            {
                Ipc = IpcViewModel.IpcData,
                Rtc = RtcViewModel.RtcData,
                Terminal = TerminalViewModel.TerminalData,
                Loadcell = LoadcellViewModel.LoadCellData,
                Motor = MotorViewModel.MotorData,
                JunctionBox = JunctionBoxViewModel.JunctionBoxData,
                SystemControl = SystemControlTypeViewModel.SystemControlData
            };
            return electricalComponentDto;
        }

        /// <summary>
        /// The _isDisposed guard makes the cleanup run once, while repeated calls still reach
        /// base.Dispose. Sections are removed as validables before they are released to the
        /// factory. The handler is detached so that a later element change cannot validate and save
        /// through a disposed view model.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidables(SystemControlTypeViewModel, IpcViewModel, LoadcellViewModel, RtcViewModel, MotorViewModel, TerminalViewModel, JunctionBoxViewModel);
                    _screenElementFactory.ReleaseElement(SystemControlTypeViewModel);
                    _screenElementFactory.ReleaseElement(IpcViewModel);
                    _screenElementFactory.ReleaseElement(LoadcellViewModel);
                    _screenElementFactory.ReleaseElement(RtcViewModel);
                    _screenElementFactory.ReleaseElement(MotorViewModel);
                    _screenElementFactory.ReleaseElement(TerminalViewModel);
                    _screenElementFactory.ReleaseElement(JunctionBoxViewModel);
                    ElementChanged -= ElectricalComponentsViewModel_ElementChanged;
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
