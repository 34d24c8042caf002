/*
 * Defines the request for the indication summaries of one certificate test. The reply is either a
 * read-only collection of summaries or a validation state.
 */
using System.Collections.Generic;

using CSharpFunctionalExtensions;
using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatabilityIndications;
public record GetDynamicRepeatabilityIndicationsQuery(CertificateTestIdDto TestId)
  : IRequest<Result<IReadOnlyCollection<DynamicRepeatabilityIndicationSummaryDto>, IValidationState>>;
