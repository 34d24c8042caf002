/*
 * Presents one weighing lane for editing. The lane number, conveyors and scale dimensions are
 * shown read-only, and the user edits the entry and exit photo-eye values (PED). Each PED value is
 * required only when the other is empty, so the two properties validate each other and a change to
 * one revalidates the other. Save sends the lane number and both PED values through the mediator
 * as a SetLanePedCommand. The owning lane list calls it, and no edit triggers a save.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Device.Commands;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.WPF.MVVM.Validators;

namespace NorreRo.AWICC.Screens.WeighingInstrument.ViewModel
{
#pragma warning disable S2365 // Properties should not make collection or array copies
    public class LaneInfoViewModel : HubValidableModel
    {
        #region Fields

        /// <summary>
        /// Used only by Save, to send the PED command for this lane.
        /// </summary>
        private readonly IMediator _mediator;
        /// <summary>
        /// Lane number as the caller gives it (LaneViewModel passes numbers starting at 1). It is
        /// shown in Header and sent with the command.
        /// </summary>
        private readonly int _laneNo;
        private WeighingConveyorViewModel _conveyor;

        #endregion

        #region Constructors

        public LaneInfoViewModel(
            ILogger logger,
            IMediator mediator,
            WeighingInstrumentTranslations translation,
            IDeviceInfoViewModelFactory deviceInfoViewModelFactory,
            LaneInfo lane,
            int laneNo,
            DeviceUomInfo unitsOfMeasure)
            : base(logger, translation)
        {
            if (deviceInfoViewModelFactory == null) throw new ArgumentNullException(nameof(deviceInfoViewModelFactory));
            if (lane == null) throw new ArgumentNullException(nameof(lane));

            _mediator = mediator;
            _laneNo = laneNo;

            UnitsOfMeasure = new ReadOnlyViewModelProperty<DeviceUomInfo>(unitsOfMeasure);

            // The header text is made by formatting the translation's LaneFormat with _laneNo in
            // the current culture.
            Header = ChangeableString.Create(translation, x => string.Format(CultureInfo.CurrentCulture, x.LaneFormat, _laneNo));
            // One conveyor view model per conveyor of the lane, built by the factory and frozen
            // into a read-only list.
            AvailableConveyors = lane.Conveyors
                .Select(deviceInfoViewModelFactory.CreateConveyor)
                .ToList()
                .AsReadOnly();
            // First() throws InvalidOperationException when the lane has no conveyors, so a lane
            // must have at least one. The first conveyor is the initial selection.
            Conveyor = AvailableConveyors.First();

            // Scale width and length are display-only. Each format string is derived from its own
            // value with CreateFullFormatString(0).
            ScaleWidth = new FormattedReadOnlyViewModelProperty<decimal?>(lane.ScaleWidth)
            {
                FormatString = lane.ScaleWidth.CreateFullFormatString(0)
            };
            ScaleLength = new FormattedReadOnlyViewModelProperty<decimal?>(lane.ScaleLength)
            {
                FormatString = lane.ScaleLength.CreateFullFormatString(0)
            };

            PEDEntry = new ViewModelProperty<string>(lane.EntryPed);
            PEDExit = new ViewModelProperty<string>(lane.ExitPed);

            // Entry rules: it is required unless Exit has a value, and it must be zero to six
            // digits. The pattern also accepts an empty string, so only the first rule catches
            // emptiness. Entry "" with Exit "12" passes, Entry "" with Exit "" fails as required,
            // and Entry "1234567" fails the format.
            PEDEntry
                .Must(x => !string.IsNullOrEmpty(x) || !string.IsNullOrEmpty(PEDExit.Value), ChangeableString.Create(translation,
                    x => x.EntryPhotoEyeRequired))
                .Matches(@"^[0-9]{0,6}$", ChangeableString.Create(translation,
                    x => string.Format(CultureInfo.CurrentCulture, x.EntryPhotoEyeInvalidFormat, 6)), OnErrorBehavior.One);
            
            // Exit's required rule reads Entry's value. Without this revalidation, filling Entry
            // would leave a stale required error on Exit.
            PEDEntry.AfterChange += (sender, args) => PEDExit.Validate();

            // Mirror of the Entry rules, with Entry as the field whose value makes Exit optional.
            PEDExit
                .Must(x => !string.IsNullOrEmpty(x) || !string.IsNullOrEmpty(PEDEntry.Value), ChangeableString.Create(translation,
                    x => x.ExitPhotoEyeRequired))
                .Matches(@"^[0-9]{0,6}$", ChangeableString.Create(translation,
                    x => string.Format(CultureInfo.CurrentCulture, x.ExitPhotoEyeInvalidFormat, 6)), OnErrorBehavior.One);
            
            PEDExit.AfterChange += (sender, args) => PEDEntry.Validate();

            // Registers both fields with the hub validation so they count toward this model's
            // validity.
            AddValidables(PEDEntry, PEDExit);
        }

        #endregion

        #region Properties

        public ReadOnlyCollection<WeighingConveyorViewModel> AvailableConveyors { get; }

        /// <summary>
        /// Selected conveyor. The setter raises the notification without an equality check, so
        /// assigning the same value still notifies.
        /// </summary>
        public WeighingConveyorViewModel Conveyor
        {
            get => _conveyor;
            set
            {
                _conveyor = value;
                RaisePropertyChanged(nameof(Conveyor));
            }
        }

        public IChangeableString Header { get; }

        public ReadOnlyViewModelProperty<DeviceUomInfo> UnitsOfMeasure { get; }

        public ViewModelProperty<string> PEDEntry { get; }

        public ViewModelProperty<string> PEDExit { get; }

        public FormattedReadOnlyViewModelProperty<decimal?> ScaleLength { get; }

        public FormattedReadOnlyViewModelProperty<decimal?> ScaleWidth { get; }
        #endregion

        #region Public

        /// <summary>
        /// Sends the current PED values for this lane. ConfigureAwait(true) resumes on the captured
        /// synchronization context.
        /// </summary>
        public async Task Save(CancellationToken cancellationToken)
        {
            await _mediator.Send(new SetLanePedCommand
            {
                LaneNo = _laneNo,
                Entry = PEDEntry,
                Exit = PEDExit
            }, cancellationToken).ConfigureAwait(true);
        }
        #endregion
    }
#pragma warning restore S2365 // Properties should not make collection or array copies
}
