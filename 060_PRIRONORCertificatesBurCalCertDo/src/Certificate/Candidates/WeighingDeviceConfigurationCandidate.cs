using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ReadModels;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates
{
    /// <summary>
    /// 称重设备配置候选者，包含滴定仪。
    /// </summary>
    public sealed record WeighingDeviceConfigurationCandidate(DeviceReadModel Titrator);
}
