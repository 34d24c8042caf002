using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.TestProgress.Commands;

/// <summary>
/// Closes the as-found tests of one component; SkipAsLeft leaves its as-left tests out.
/// </summary>
public sealed record FinalizeTestsAsFoundForDeviceCommand(ComponentId ComponentId, bool SkipAsLeft)
    : IRequest<Result<Unit, IValidationState>>;
