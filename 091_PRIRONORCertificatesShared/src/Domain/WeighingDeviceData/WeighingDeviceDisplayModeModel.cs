/*
 * Holds a weighing device's display mode with its high-resolution value, requiring the value in
 * HighResolution mode and forbidding it in Normal mode. The constructor takes editability from its
 * argument instead of defaulting to editable. ChangeDisplayMode checks the lock, checks the mode
 * and value pair, and raises DisplayModeChanging with a DisplayModeArgs so a handler can cancel.
 * It then updates both properties together and raises DisplayModeChanged. DisplayModeArgs carries
 * the proposed mode and value through both events.
 */
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.Shared.Domain.WeighingDeviceData;

public class WeighingDeviceDisplayModeModel : IEditable, ILockable
{
    public DeviceDisplayMode Mode { get; private set; }

    public Numeric? HighResolutionValue { get; private set; }

    public WeighingDeviceDisplayModeModel(DeviceDisplayMode mode,Numeric? highResolutionValue,bool editable)
    {
        CanEdit = editable;
        Mode = mode;

        // For any mode other than HighResolution and Normal both predicates hold, so the value may
        // be null or set.
        HighResolutionValue = highResolutionValue.RequireArgument()
            .Must(_ => mode != DeviceDisplayMode.HighResolution || (mode == DeviceDisplayMode.HighResolution && _.HasValue), "High resolution value cannot be null when " +
                                                "display mode is high resolution")
            .Must(_ => mode != DeviceDisplayMode.Normal || (mode == DeviceDisplayMode.Normal && !_.HasValue),"High resolution value can be only set for high resolution display mode");
    }

    public event EventHandler<ValueChangingEventArgs<DisplayModeArgs>>? DisplayModeChanging;
    public event EventHandler<ValueChangedEventArgs<DisplayModeArgs>>? DisplayModeChanged;

    public void ChangeDisplayMode(DeviceDisplayMode mode, Numeric? highResolutionValue)
    {
        ValidateLocked();

        // Repeats the constructor's pairing rules before DisplayModeChanging is raised, so
        // handlers see only a pair that meets them.
        highResolutionValue.RequireArgument()
            .Must(_ => mode != DeviceDisplayMode.HighResolution || (mode == DeviceDisplayMode.HighResolution && _.HasValue),
                "High resolution value cannot be null when " +
                "display mode is high resolution")
            .Must(_ => mode != DeviceDisplayMode.Normal || (mode == DeviceDisplayMode.Normal && !_.HasValue),
                "High resolution value can be only set for high resolution display mode");

        var args = new DisplayModeArgs
        {
            HighResolutionValue = highResolutionValue,
            Mode = mode
        };
        var changingArgs = args.CreateChangingEventArgs();
        DisplayModeChanging?.Invoke(this,changingArgs);

        if (changingArgs.Cancel) return;

        // Both properties are assigned only when no handler cancelled, so a cancelled change
        // leaves mode and value as they were.
        Mode = mode;
        HighResolutionValue = highResolutionValue;

        DisplayModeChanged?.Invoke(this,args.CreateChangedEventArgs());
    }

    public bool CanEdit { get; private set; }
    public void Lock()
    {
        CanEdit = false;
    }

    private void ValidateLocked()
    {
        if (!CanEdit)
            throw new DDD.Core.Domain.Exceptions.DomainValidationException("Cannot modify display mode " +
                                                                          "after it has been locked");
    }
}

/// <summary>
/// Dto for changes of weighing device display mode
/// </summary>
public sealed class DisplayModeArgs
{
    public DeviceDisplayMode Mode { get; init; }
    public Numeric? HighResolutionValue { get; init; }
}
