/*
 * Returns the repeatability test setup together with a collection of validation messages.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;

public record StaticRepeatabilityTestSetupResult(StaticRepeatabilityTestSetupDto Dto, ValidationErrorCollection Messages);
