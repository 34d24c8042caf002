/*
 * Abstract base for a device information section: it wraps a device's serial number, model,
 * manufacturer and asset number as validated view-model properties, seeded from a
 * SystemDeviceInfo. Each property is given a predicate, so a validation result shared by many
 * devices reaches only this device's errors. Edits to model, manufacturer or asset number are
 * passed to an optional observer along with the whole model. Dispose detaches those handlers
 * before disposing the properties.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels;

/// <summary>View model for device info section.</summary>
public abstract class DeviceInfoModel : HubValidableModel
{
    private readonly IDeviceInfoObserver? _observer;
    private bool _isDisposed;

    /// <inheritdoc/>
    protected DeviceInfoModel(SystemDeviceInfo dto, ILogger logger, Translation translation, DeviceInfoSectionConfig config, IDeviceInfoObserver? observer = null) 
        : base(logger, translation)
    {
        // The dto is needed both for the initial values and for the Key predicates, which capture
        // it and read its serial number and component type whenever an error is matched.
        if (dto == null)
        {
            throw new ArgumentNullException(nameof(dto));
        }

        _observer = observer;
        Config = config.ThrowIfNull(nameof(config));

        ComponentType = dto.ComponentType;

        // Key turns a property name into an error filter, so one shared validation result is split
        // per property and per device.
        SerialNumber = new ViewModelPropertyEx<string>(Key(nameof(SerialNumber)), translation, ViewModelPropertyOptions.Default);
        Model = new ViewModelPropertyEx<string>(Key(nameof(Model)), translation, ViewModelPropertyOptions.Default);
        Manufacturer = new ViewModelPropertyEx<string>(Key(nameof(Manufacturer)), translation, ViewModelPropertyOptions.Default);
        AssetNumber = new ViewModelPropertyEx<string>(Key(nameof(AssetNumber)), translation, ViewModelPropertyOptions.Default);

        // Values are seeded before OnChange is attached below, so these initial registrations run
        // before any observer handler is hooked up.
        SerialNumber.RegisterValidatedResult(dto.SerialNumber);
        Model.RegisterValidatedResult(dto.Model);
        AssetNumber.RegisterValidatedResult(dto.AssetNumber);
        Manufacturer.RegisterValidatedResult(dto.Manufacturer);

        Model.AfterValueChange += OnChange;
        AssetNumber.AfterValueChange += OnChange;
        Manufacturer.AfterValueChange += OnChange;

        // Only these three properties join the hub's validation; SerialNumber is not added here.
        AddValidables(Model, AssetNumber, Manufacturer);

        // An error matches when its PropertyName equals the name ignoring case and its Attributes
        // hold both this device's serial number value and component type. For example, an error
        // named "model" carrying serial "X" and this component type matches Model on the device
        // with serial "X" only.
        Func<ValidationError, bool> Key(string propertyName) => error => string.Equals(error.PropertyName, propertyName, StringComparison.OrdinalIgnoreCase)
                                                                          && error.Attributes.Contains(dto.SerialNumber.Value)
                                                                          && error.Attributes.Contains(dto.ComponentType);
    }

    /// <summary>Type of data service.</summary>
    public ComponentType ComponentType { get; }

    /// <summary>Configuration of which section fields (properties) are editable.</summary>
    public DeviceInfoSectionConfig Config { get; }

    /// <summary>Serial number.</summary>
    public ViewModelPropertyEx<string> SerialNumber { get; }

    /// <summary>Model number.</summary>
    public ViewModelPropertyEx<string> Model { get; }

    /// <summary>Asset number.</summary>
    public ViewModelPropertyEx<string> AssetNumber { get; }

    /// <summary>Manufacturer name.</summary>
    public ViewModelPropertyEx<string> Manufacturer { get; }

    /// <summary>Registers result of validation.</summary>
    public void RegisterValidatedResult(Result<Unit, IValidationState> result)
    {
        // One result fans out to all four properties; each keeps only the errors its Key predicate
        // accepts.
        SerialNumber.RegisterValidatedResult(result);
        Model.RegisterValidatedResult(result);
        AssetNumber.RegisterValidatedResult(result);
        Manufacturer.RegisterValidatedResult(result);
    }

    private async void OnChange(object? sender, AfterValueChangeEventArgs<string> e)
    {
        if (_observer is null)
        {
            return;
        }

        // The observer gets the whole model, not the changed value, so it reads the current state
        // of every field.
        await _observer.DeviceInformationChanged(this).ConfigureAwait(false);
    }

    protected override void Dispose(bool disposing)
    {
        // The flag makes later calls skip the unsubscribe and property disposal, while the base
        // Dispose is still called every time.
        if (!_isDisposed)
        {
            if (disposing)
            {
                Model.AfterValueChange -= OnChange;
                AssetNumber.AfterValueChange -= OnChange;
                Manufacturer.AfterValueChange -= OnChange;

                SerialNumber.Dispose();
                Model.Dispose();
                AssetNumber.Dispose();
                Manufacturer.Dispose();
            }

            _isDisposed = true;
        }

        base.Dispose(disposing);
    }
}
