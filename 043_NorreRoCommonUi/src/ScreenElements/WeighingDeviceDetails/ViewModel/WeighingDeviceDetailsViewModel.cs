/*
 * Shows a weighing device's details and lets the user edit and save its terminal data and capacity
 * entries. Initialize sends a query through the courier, fills the properties, builds one capacity
 * view model per device range, initializes each one, and then validates. Any edit to the three
 * terminal properties raises AfterChange, which validates again. Save sends the terminal command
 * only when one of those three is dirty, then saves every capacity and combines the outcomes into
 * one flag. Dispose detaches the handlers and disposes the capacities built by Initialize.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Translations;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Commands;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Castle.Core.Logging;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Application.Certificate.Queries;

namespace NorreRo.CommonUi.ScreenElements.WeighingDeviceDetails.ViewModel
{
    public class WeighingDeviceDetailsViewModel : HubValidableModel, IScreenElement, IValidable, IChangeableElement, IInitializable
    {
        /// <summary>
        /// Set on the first disposal, so handlers are detached and capacities disposed only once
        /// even if Dispose is called again.
        /// </summary>
        private bool _isDisposed;
        private readonly IDataValidator<TerminalDataCandidate> _dataValidator;
        private readonly IWeighingDeviceDetailsViewModelFactory _detailsViewModelFactory;
        private readonly IRequestCourier _courier;
        private readonly WeighingDeviceDetailsTranslations _translation;

        public ViewModelProperty<string> SerialNumber { get; }
        public ViewModelProperty<string> Manufacturer { get; }
        public ViewModelProperty<string> Model { get; }
        public ViewModelProperty<string> AssetNumber { get; }
        public ViewModelProperty<string> AlternateAssetId { get; }
        /// <summary>
        /// Not a ViewModelProperty: Initialize replaces it with a translated string looked up by
        /// the instrument type's enum name.
        /// </summary>
        public IChangeableString InstrumentType { get; private set; }
        public ViewModelProperty<string> Class { get; }
        public ViewModelProperty<MassUnitOfMeasure> UnitOfMeasure { get; }

        public ViewModelPropertyEx<string> TerminalAssetNo { get; }
        public ViewModelPropertyEx<string> TerminalModel { get; }
        public ViewModelPropertyEx<string> TerminalSerialNo { get; }

        /// <summary>
        /// Stays null until Initialize's success path assigns it, so Save, EnableVerifications and
        /// Dispose each check it before looping.
        /// </summary>
        private ReadOnlyCollection<WeighingDeviceCapacityViewModel> _deviceCapacities;

        public ReadOnlyCollection<WeighingDeviceCapacityViewModel> DeviceCapacities
        {
            get => _deviceCapacities;
            private set
            {
                _deviceCapacities = value;
                RaisePropertyChanged(nameof(DeviceCapacities));
            }
        }

        /// <summary>
        /// The logger goes to the base unchecked, while the other four dependencies throw on null.
        /// Only the three terminal properties take a name and the translation, get the AfterChange
        /// handler and are registered as validables.
        /// </summary>
        public WeighingDeviceDetailsViewModel(ILogger logger, IDataValidator<TerminalDataCandidate> dataValidator, IWeighingDeviceDetailsViewModelFactory detailsViewModelFactory, IRequestCourier courier, WeighingDeviceDetailsTranslations translation)
            : base(logger, translation)
        {
            SerialNumber = new ViewModelProperty<string>();
            Manufacturer = new ViewModelProperty<string>();
            Model = new ViewModelProperty<string>();
            AssetNumber = new ViewModelProperty<string>();
            AlternateAssetId = new ViewModelProperty<string>();
            Class = new ViewModelProperty<string>();
            UnitOfMeasure = new ViewModelProperty<MassUnitOfMeasure>();

            _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            _detailsViewModelFactory = detailsViewModelFactory ?? throw new ArgumentNullException(nameof(detailsViewModelFactory));
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _translation = translation ?? throw new ArgumentNullException(nameof(translation));
            TerminalAssetNo = new ViewModelPropertyEx<string>(nameof(TerminalAssetNo), translation);
            TerminalAssetNo.AfterChange += Property_AfterChange;
            TerminalModel = new ViewModelPropertyEx<string>(nameof(TerminalModel), translation);
            TerminalModel.AfterChange += Property_AfterChange;

            TerminalSerialNo = new ViewModelPropertyEx<string>(nameof(TerminalSerialNo), translation);
            TerminalSerialNo.AfterChange += Property_AfterChange;
            // Dispose removes these same three, so the two lists must stay in step.
            AddValidables(TerminalAssetNo, TerminalModel, TerminalSerialNo);
        }

        /// <summary>
        /// The handler is async void because it must match the event's signature, and it passes a
        /// default token, so this validation cannot be cancelled.
        /// </summary>
        private async void Property_AfterChange(object sender, AfterChangeEventArgs e)
        {
            await ValidateDataAsync(default(CancellationToken));
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // On failure TapError hands the result to AppendNotifiedResult and the populating
            // lambda does not run.
            await _courier.Send(new GetWeighingDeviceInfoQuery(), cancellationToken)
                .TapError(AppendNotifiedResult)
                .Check(async device =>
                {
                    // Each field is filled with the device's Locked flag, so a locked device can
                    // mark every field the same way.
                    SerialNumber.InitialPopulate(device.Value.SerialNumber, device.Locked);
                    Manufacturer.InitialPopulate(device.Value.Manufacturer, device.Locked);
                    Model.InitialPopulate(device.Value.ModelName, device.Locked);
                    AssetNumber.InitialPopulate(device.Value.AssetNumber, device.Locked);
                    AlternateAssetId.InitialPopulate(device.Value.AlternateAssetNumber, device.Locked);
                    InstrumentType = _translation.GetChangeableString(device.Value.InstrumentType.ToString());
                    Class.InitialPopulate(device.Value.DeviceClass, device.Locked);
                    UnitOfMeasure.InitialPopulate(device.Value.UnitOfMeasure, device.Locked);
                    TerminalAssetNo.InitialPopulate(device.Value.TerminalAssetNumber, device.Locked);
                    TerminalModel.InitialPopulate(device.Value.TerminalModel, device.Locked);
                    TerminalSerialNo.InitialPopulate(device.Value.TerminalSerialNumber, device.Locked);

                    // Builds one capacity view model per range through the factory, and ToList
                    // fixes the set. For example, a device with two ranges gives two entries, and
                    // Save, EnableVerifications and Dispose later walk the same two.
                    DeviceCapacities = new ReadOnlyCollection<WeighingDeviceCapacityViewModel>(
                        device.Value.Ranges
                            .Select(_detailsViewModelFactory.CreateDeviceCapacity)
                            .ToList());

                    // Each capacity is initialized in turn, finishing before the next one starts.
                    foreach (var capacityModel in DeviceCapacities)
                        await capacityModel.Initialize(cancellationToken); 

                    return ValidationStateBuilder.Pure();
                });
            // Runs whether or not the query succeeded, so the terminal fields get validation
            // results even when nothing was loaded.
            await ValidateDataAsync(cancellationToken);
        }

        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            // The candidate is built from the current terminal properties, the same shape that
            // SendCommand sends.
            var result = (await _dataValidator.ValidateAsync(new TerminalDataCandidate
                {
                    TerminalAssetNo = TerminalAssetNo,
                    TerminalSerialNo = TerminalSerialNo,
                    TerminalModel = TerminalModel
                }, cancellationToken))
                .Finally(resp =>
                {
                    // Finally runs on both success and failure, so each field always registers the
                    // latest response, and an earlier error is replaced once the data is valid.
                    TerminalAssetNo.RegisterValidatedResult(resp);
                    TerminalSerialNo.RegisterValidatedResult(resp);
                    TerminalModel.RegisterValidatedResult(resp);
                    return resp;
                });
            // The single & evaluates both sides, so base validation still runs when the terminal
            // check failed and every validable gets its result.
            return result.IsSuccess & await base.ValidateDataAsync(cancellationToken);
        }

        /// <summary>
        /// The command's result is registered on the three fields so that a rejected save shows per
        /// field, and only its success flag is returned.
        /// </summary>
        private async Task<bool> SendCommand(CancellationToken cancellationToken)
        {
            var result = await _courier.Send(new SetTerminalDataCommand
            {
                Terminal = new TerminalDataCandidate
                {
                    TerminalAssetNo = TerminalAssetNo,
                    TerminalSerialNo = TerminalSerialNo,
                    TerminalModel = TerminalModel
                },
            }, cancellationToken);

            TerminalAssetNo.RegisterValidatedResult(result);
            TerminalSerialNo.RegisterValidatedResult(result);
            TerminalModel.RegisterValidatedResult(result);
            return result.IsSuccess;
        }

        public async Task<bool> Save(CancellationToken cancellationToken)
        {
            // Starts true, so with nothing dirty and no capacities Save reports success without
            // sending anything.
            var result = true;
            
            // Avoids sending the terminal command when none of the three fields was edited.
            if (TerminalModel.IsDirty || TerminalAssetNo.IsDirty || TerminalSerialNo.IsDirty)
                result &= await SendCommand(cancellationToken);

            if (DeviceCapacities != null)
                foreach (var deviceCapacity in DeviceCapacities)
                    result &= await deviceCapacity.Save(cancellationToken);
            return result;
        }

        public WeighingDeviceDetailsViewModel EnableTerminal(bool enable)
        {
            // The chained assignment gives all three terminal fields the same read-only state.
            TerminalAssetNo.IsReadonly = TerminalModel.IsReadonly = TerminalSerialNo.IsReadonly = !enable;
            return this;
        }
        /// <summary>
        /// Only affects capacities that Initialize has already built, so calling it before
        /// initialization has no effect on them.
        /// </summary>
        public WeighingDeviceDetailsViewModel EnableVerifications(bool enable)
        {
            // DeviceCapacities stays null until Initialize succeeds; there is then nothing to set.
            if (DeviceCapacities != null)
                foreach (var deviceCapacity in DeviceCapacities)
                {
                    // Inverts the flag because the capacities take a read-only value, not an
                    // enabled one.
                    deviceCapacity.SetReadonly(!enable);
                }
            return this;
        }

        /// <summary>
        /// With the default of true it locks the terminal fields and the capacities. Passing false
        /// unlocks both.
        /// </summary>
        public void SetReadonly(bool readOnly = true)
        {
            EnableTerminal(!readOnly);
            EnableVerifications(!readOnly);
        }
        #region IDisposable

        /// <summary>
        /// The base Dispose is called on every call, while the local cleanup runs only on the first
        /// managed disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Detaches the handlers so edits made during or after disposal no longer start
                    // validation.
                    TerminalAssetNo.AfterChange -= Property_AfterChange;
                    TerminalModel.AfterChange -= Property_AfterChange;
                    TerminalSerialNo.AfterChange -= Property_AfterChange;
                    RemoveValidables(TerminalAssetNo, TerminalModel, TerminalSerialNo);
                    if (DeviceCapacities != null)
                    {
                        foreach (var deviceCapacity in DeviceCapacities)
                        {
                            deviceCapacity.Dispose();
                        }
                    }
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
