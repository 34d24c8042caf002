/*
 * Bundles a dynamic test load definition and a validation error collection into one sealed
 * positional record.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadDefinition;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadSpecData;


/// <summary>
/// Record equality compares both members through their own equality.
/// </summary>
public sealed record DynamicTestLoadDefinitionResult(
    DynamicTestLoadDefinitionDto TestLoads,
    ValidationErrorCollection Messages);
