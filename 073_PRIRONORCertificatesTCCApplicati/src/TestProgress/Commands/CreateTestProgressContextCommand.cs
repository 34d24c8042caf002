/*
 * MediatR request with no fields; its handler replies with a Result carrying Unit on success or an
 * IValidationState on failure.
 */
using System.Diagnostics.CodeAnalysis;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
namespace PRIRONOR.Certificates.TCC.Application.TestProgress.Commands;
public record CreateTestProgressContextCommand : IRequest<Result<Unit, IValidationState>>;
