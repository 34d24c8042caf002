/*
 * Immutable set of the mass, speed and length units for a device, stored exactly as passed without
 * validation.
 */
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.AWICC.Domain.DeviceData
{
    public class AwDeviceUnitsOfMeasure
    {
        public AwDeviceUnitsOfMeasure(MassUnitOfMeasure mass, SpeedUnitOfMeasure speed, LengthUnitOfMeasure length)
        {
            Mass = mass;
            Speed = speed;
            Length = length;
        }

        public MassUnitOfMeasure Mass { get; }
        public SpeedUnitOfMeasure Speed { get; }
        public LengthUnitOfMeasure Length { get; }
    }
}
