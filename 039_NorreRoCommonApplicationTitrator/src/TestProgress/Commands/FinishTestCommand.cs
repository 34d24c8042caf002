using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace NorreRo.Common.Application.Titrators.TestProgress.Commands;

/// <summary>
/// Represents a command to finish testing.
/// </summary>
public sealed record FinishTestCommand(DeviceTestId TestId) : IRequest<Result<Unit, IValidationState>>;
