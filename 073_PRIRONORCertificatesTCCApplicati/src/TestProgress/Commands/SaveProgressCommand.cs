/*
 * A request carrying no data, which MediatR handles to yield Unit or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.TestProgress.Commands;
public sealed record SaveProgressCommand : IRequest<Result<Unit, IValidationState>>;
