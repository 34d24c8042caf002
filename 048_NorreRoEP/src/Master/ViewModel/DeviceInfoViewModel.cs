/*
 * Holds the weighing device's identity and its weighing ranges as observable properties for the
 * master certificate views. Initialize sends GetWeighingDeviceInfoQuery through MediatR and copies
 * the serial number, model, class and unit of measure into the properties. It also builds one
 * DeviceWeighingRangeViewModel for each returned range. EpMainHeaderContentModel calls Initialize,
 * and Save changes nothing.
 */
using Castle.Core.Logging;
using MediatR;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Certificate.Queries;
using PRIRONOR.Certificates.Shared.Types;
using CSharpFunctionalExtensions;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.EP.Master.ViewModel
{
    public class DeviceInfoViewModel : HubValidableModel, IScreenElement
    {
        #region Props

        public ViewModelProperty<string> SerialNumber { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.LiveValidation);
        
        public ViewModelProperty<string> Model { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.LiveValidation);
        
        public ViewModelProperty<string> Class { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.LiveValidation);
        public ViewModelProperty<MassUnitOfMeasure> UnitOfMeasure { get; } =
            new ViewModelProperty<MassUnitOfMeasure>(ViewModelPropertyOptions.LiveValidation);
        
        public ObservableCollection<DeviceWeighingRangeViewModel> Ranges { get; } =
            new ObservableCollection<DeviceWeighingRangeViewModel>();
        #endregion
        public DeviceInfoViewModel(IMediator mediator, ILogger logger) : base(logger, null)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Once any range exists the data counts as loaded, so a second Initialize neither
            // queries again nor appends duplicate ranges; a device that returned no ranges is
            // queried again on each call.
            if (Ranges.Count > 0)
                return;
            
            // ConfigureAwait(true) keeps the properties below on the caller's (UI) context.
            var resultLockableDto = await _mediator.Send(new GetWeighingDeviceInfoQuery(), cancellationToken).ConfigureAwait(true);
            // The response is unwrapped twice: the outer Value gives the result, and that result's
            // Value is the device info DTO read below.
            var modelResult = resultLockableDto.Value;
            SerialNumber.Value = modelResult.Value.SerialNumber;
            Model.Value = modelResult.Value.ModelName;
            Class.Value = modelResult.Value.DeviceClass;
            UnitOfMeasure.Value = modelResult.Value.UnitOfMeasure;
            // Ranges are numbered from 1 in the order the query returns them, so three ranges get
            // the numbers 1, 2 and 3.
            var rangeNumber = 1;
            foreach (var rangeDto  in modelResult.Value.Ranges)
            {
                var deviceRange = new DeviceWeighingRangeViewModel();
                deviceRange.Number.Value = rangeNumber;
                // Capacity is cast to decimal to fit MaxCapacity, while the d and e values are
                // assigned directly to the nullable decimal properties.
                deviceRange.MaxCapacity.Value = (decimal) rangeDto.Capacity;
                deviceRange.Readability.Value = rangeDto.DValue;
                deviceRange.Verification.Value = rangeDto.EValue;
                Ranges.Add(deviceRange);
                rangeNumber += 1;
            }
        }

        /// <summary>
        /// Completes with true at once and writes nothing back.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        #region Data
        private readonly IMediator _mediator;
        #endregion
    }
}
