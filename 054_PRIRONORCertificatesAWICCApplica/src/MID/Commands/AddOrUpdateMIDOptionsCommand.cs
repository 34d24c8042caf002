/*
 * A MediatR request carrying a MID options DTO, answered with Unit on success or an
 * IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Commands;

public record AddOrUpdateMIDOptionsCommand
    (MIDOptionsDto Dto) :
    IRequest<Result<Unit, IValidationState>>;
