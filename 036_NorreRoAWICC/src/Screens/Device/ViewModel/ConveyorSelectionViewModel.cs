/*
 * Builds and holds the per-conveyor view models for a device screen. Initialize turns each
 * conveyor of a device record into a ConveyorViewModel through the factory, waits for its setup,
 * registers it for validation, selects the first one and then runs the inherited setup.
 * MapHighResolutionData later pushes reloaded high-resolution values into the matching ranges.
 * Dispose unregisters and disposes every conveyor in the collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.Device.ViewModel;

/// <summary>
/// Represents SH conveyors and their capacities
/// </summary>
public class ConveyorSelectionViewModel : HubValidableModel, IScreenElement
{
    private readonly IMediator _mediator;

    private bool _isDisposed;
    private readonly IDeviceInfoViewModelFactory _deviceInfoViewModelFactory;

    public ObservableCollection<ConveyorViewModel> Conveyors { get; } = [];

    public ViewModelProperty<ConveyorViewModel> SelectedConveyor { get; set; } = new(ViewModelPropertyOptions.Bindable);

    public ConveyorSelectionViewModel(ILogger logger, DeviceTranslations translation, IDeviceInfoViewModelFactory deviceInfoViewModelFactory, IMediator mediator) : base(logger, translation)
    {
        _deviceInfoViewModelFactory = deviceInfoViewModelFactory ?? throw new ArgumentNullException(nameof(deviceInfoViewModelFactory));
        _ = translation ?? throw new ArgumentNullException(nameof(translation));
        _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
    }

    public async Task Initialize(DeviceInfoDto device, CancellationToken cancellationToken)
    {
        _ = device ?? throw new ArgumentNullException(nameof(device));

        // The zero-based position becomes the conveyor's display number in its header (position
        // plus one), independent of the conveyor's own Number: with three conveyors the headers
        // read 1, 2 and 3 whatever their Numbers are.
        var index = 0;

        foreach (var conveyor in device.Conveyors)
        {
            var conveyorVM = _deviceInfoViewModelFactory.CreateConveyor(conveyor, device, index++);
            this.Conveyors.Add(conveyorVM);

            // Conveyors are set up one after another, and each is registered as validable only
            // after its own Initialize has finished, which is when its ranges get registered with
            // it.
            await conveyorVM.Initialize(cancellationToken).ConfigureAwait(false);

            this.AddValidables(conveyorVM);
        }

        // The screen opens on the first conveyor, as the device screen tells its observer.
        this.SelectedConveyor.Value = this.Conveyors.FirstOrDefault();

        // The inherited token-only Initialize runs last, after every conveyor has been built,
        // registered and the first one selected; with no conveyors the selection is null.
        await this.Initialize(cancellationToken).ConfigureAwait(false);
    }

    public void MapHighResolutionData(DeviceInfoDto device)
    {
        if (device is null)
        {
            throw new ArgumentNullException(nameof(device));
        }

        foreach (var conveyor in device.Conveyors)
        {
            foreach (var range in conveyor.Ranges)
            {
                // Conveyors and ranges are matched by their Number, not by position. Single throws
                // InvalidOperationException if the device lists a conveyor or range number that is
                // missing here or present twice.
                var highResolutionValue = this.Conveyors.Single(d => d.Number == conveyor.Number)
                        .AvailableDeviceCapacities.Single(d => d.Number == range.Number)
                        .HighResolutionValue;

                // Setting the value raises no change event (the Default events), so the reloaded
                // value is not sent back as a user edit.
                highResolutionValue.SetValue(range.HighResolutionValue);
            }
        }
    }

    public Task<bool> Save(CancellationToken cancellationToken)
    {
        return Task.FromResult(true);
    }

    protected override void Dispose(bool disposing)
    {
        if (!_isDisposed)
        {
            if (disposing)
            {
                // Each conveyor is taken out of validation before it is disposed, and the flag
                // makes a second Dispose call skip this loop.
                foreach (var conveyor in Conveyors)
                {
                    this.RemoveValidables(conveyor);
                    conveyor.Dispose();
                }
            }

            _isDisposed = true;
        }

        base.Dispose(disposing);
    }
}
