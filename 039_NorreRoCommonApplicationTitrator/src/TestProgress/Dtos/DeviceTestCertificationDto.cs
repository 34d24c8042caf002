/*
 * Holds certification data for the two test stages: each derived record sets its own TestStage, so
 * callers pass only the nullable date wrapped in Lockable.
 */
using System;
using PRIRONOR.Certificates.Shared.Types;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace NorreRo.Common.Application.Titrators.TestProgress.Dtos;

/// <summary>
/// Abstract, so only the stage-specific subtypes below can be created.
/// </summary>
public abstract record DeviceTestCertificationDto(TestStage Stage, Lockable<DateTime?> CertificationDate);

public record AsFoundCertificationDto(Lockable<DateTime?> CertificationDate) : DeviceTestCertificationDto(TestStage.AsFound, CertificationDate);

public record AsLeftCertificationDto(Lockable<DateTime?> CertificationDate) : DeviceTestCertificationDto(TestStage.AsLeft, CertificationDate);
