/*
 * Immutable record that pairs a device test identifier with a read-only collection of audit
 * readings.
 */
using System.Collections.Generic;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos
{
	public record AuditDSensTestDto(DeviceTestId TestId, IReadOnlyCollection<AuditDSensTestReadingDto> Readings);
}
