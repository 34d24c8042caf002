using System;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices.Candidates;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.TypeMapping;
using ArmDevice = PRIRONOR.Certificates.Common.ArmService.Device;

namespace PRIRONOR.Certificates.BTR.Application.Devices.Mapping
{
    /// <summary>
    /// The device of the registry as the certificate's primary device: read as a weighing device, then taken as a
    /// candidate by the weighing device profile.
    /// </summary>
    public class ArmDeviceToWeighingDeviceCandidateMapper : ITypeMapper<ArmDevice, WeighingDeviceCandidate>
    {
        private readonly ITypeMapper<ArmDevice, WeighingDeviceDto> _deviceMapper;
        private readonly ITypeMapper _typeMapper;

        public ArmDeviceToWeighingDeviceCandidateMapper(ITypeMapper<ArmDevice, WeighingDeviceDto> deviceMapper, ITypeMapper typeMapper)
        {
            _deviceMapper = deviceMapper ?? throw new ArgumentNullException(nameof(deviceMapper));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public WeighingDeviceCandidate Map(ArmDevice source) =>
            _typeMapper.Map<WeighingDeviceDto, WeighingDeviceCandidate>(_deviceMapper.Map(source));

        public WeighingDeviceCandidate Map(ArmDevice source, WeighingDeviceCandidate initial) => throw new NotSupportedException();
    }
}
