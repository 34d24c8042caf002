/*
 * Identifies a device test by component, stage and run options; as a record, two instances are
 * equal when all three values match.
 */
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using System;

namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Dtos;

public record DeviceTestIdDto(Guid ComponentId, TestStage Stage, TestRunOptions RunOptions);
