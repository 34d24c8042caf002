/*
 * Groups the audit readings of one burette drive test under that test's identifier.
 */
using System.Collections.Generic;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;

public record AuditBuretteDriveTestDto(DeviceTestId TestId, IReadOnlyCollection<AuditBuretteDriveReadingDto> Readings);
