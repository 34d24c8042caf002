/*
 * Immutable pairing of a read-only collection of device test summaries with a next certification
 * date wrapped in Lockable.
 */
using System;
using System.Collections.Generic;
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Dtos;

public record DeviceTestsCertificationInfoDto(IReadOnlyCollection<DeviceTestSummaryDto> Tests, Lockable<DateTimeOffset> NextCertificationDate);
