/*
 * MediatR query for a device's remarks text, returned with its lock state or as a validation
 * failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;

public record GetRemarksQuery(DeviceId DeviceId) : IRequest<Result<Lockable<string>, IValidationState>>;
