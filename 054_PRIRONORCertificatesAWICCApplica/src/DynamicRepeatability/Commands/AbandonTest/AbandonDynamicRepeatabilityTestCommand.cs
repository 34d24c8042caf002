using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.AbandonTest;

/// <summary>
/// This command requests to abandon a Dynamic Repeatability test.
/// </summary>
public record AbandonDynamicRepeatabilityTestCommand(CertificateTestIdDto TestId) : IRequest<Result<Unit, IValidationState>>;
