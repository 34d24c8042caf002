/*
 * Immutable record carrying a single SkipAsFound flag, with value equality.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.State;

public sealed record StateData(bool SkipAsFound);
