/*
 * MediatR request that pairs a sequence of weighing indication records with the certificate test
 * ID they belong to. Handling yields either an empty success or a validation state.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.SetLMDCData;

public record SetDynamicReproducibilityLMDCCommand(
    IEnumerable<WeighingIndicationRecordDto> Indications,
    CertificateTestIdDto TestId) : IRequest<Result<Unit, IValidationState>>;
