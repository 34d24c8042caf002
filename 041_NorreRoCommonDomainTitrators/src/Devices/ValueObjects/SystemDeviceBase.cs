/*
 * Device base that pairs the ComponentType it represents with the model names it accepts, checked
 * through the inherited Contains.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace NorreRo.Common.Domain.Titrators.Devices.ValueObjects;

public abstract class SystemDeviceBase : DevicesModelBase {
    protected SystemDeviceBase(ComponentType componentType, params string[] availableModelNames) : base(availableModelNames) {
        ComponentType = componentType;
    }

    public ComponentType ComponentType { get; private set; }
}
