/*
 * MediatR query for one device's test conditions, returning a TestConditionsDto on success or a
 * validation state on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;

public record GetDeviceTestConditionsQuery(DeviceId DeviceId) : IRequest<Result<TestConditionsDto, IValidationState>>;
