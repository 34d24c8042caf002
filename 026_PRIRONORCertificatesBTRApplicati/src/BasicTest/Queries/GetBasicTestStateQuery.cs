/*
 * MediatR query that asks for the test state of one device, answering with either a TestState or a
 * validation failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;

public record GetBasicTestStateQuery(DeviceId DeviceId) : IRequest<Result<TestState, IValidationState>>;
