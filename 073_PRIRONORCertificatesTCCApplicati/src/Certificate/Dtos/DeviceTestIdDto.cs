/*
 * Immutable value that groups a component id, a test stage and the options for a test run.
 */
using System;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Dtos;

public record DeviceTestIdDto(Guid ComponentId, TestStage Stage, TestRunOptions RunOptions);
