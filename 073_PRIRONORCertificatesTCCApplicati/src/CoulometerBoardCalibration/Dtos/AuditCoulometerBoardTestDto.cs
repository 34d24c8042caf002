/*
 * Groups the audited readings of one device test under that test's id, as a read-only collection.
 */
using System.Collections.Generic;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

public record AuditCoulometerBoardTestDto(
    DeviceTestId TestId,
    IReadOnlyCollection<AuditCoulometerBoardReadingDto> Readings);
