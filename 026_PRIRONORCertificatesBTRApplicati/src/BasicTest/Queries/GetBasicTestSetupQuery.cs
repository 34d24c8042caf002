/*
 * MediatR request for a device's basic test setup, answered with a BasicTestSetupDto or an
 * IValidationState failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;

public record GetBasicTestSetupQuery(DeviceId DeviceId) :
    IRequest<Result<BasicTestSetupDto, IValidationState>>;
