/*
 * Summarises one component's testing by pairing its Guid id, type and name with its as-found and
 * as-left certification records.
 */
using System;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace NorreRo.Common.Application.Titrators.TestProgress.Dtos;

public record DeviceTestSummaryDto(
    Guid ComponentId,
    ComponentType ComponentType,
    string ComponentName,
    AsFoundCertificationDto AsFound,
    AsLeftCertificationDto AsLeft);
