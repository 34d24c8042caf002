/*
 * A MediatR request record carrying an identifier, decimal value, weighing range and progress
 * state; its handler answers with a Result holding either a confirmation DTO or a validation
 * state.
 */
using System;
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetIndication
{
    /// <summary>
    /// Left unsealed so the audited command can derive from it; record equality also compares
    /// runtime type, so a derived instance never equals a plain one.
    /// </summary>
    public record SetIndicationCommand(
        Guid Id,
        decimal Value,
        WeighingRangeId RangeId,
        CertificateProgressStateDto State) : 
        IRequest<Result<TestLoadCalibrationIndicationConfirmResultDto, IValidationState>>;
}
