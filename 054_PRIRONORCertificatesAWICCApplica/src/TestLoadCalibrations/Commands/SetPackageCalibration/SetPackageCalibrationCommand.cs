/*
 * Command to set a package calibration's test load. It adds a progress state, whose article and
 * conveyor number the handler reads. State can be assigned only through the second constructor.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetPackageCalibration;

public sealed record SetPackageCalibrationCommand : SetTestLoadCommand<LoadCandidate>
{
    public SetPackageCalibrationCommand() { }

    public SetPackageCalibrationCommand(CertificateProgressStateDto state) : this() { State = state; }

    public CertificateProgressStateDto State { get; }
}
