namespace PRIRONOR.Certificates.Shared.Types;

/// <summary>
/// A weight as a test load is built from: its id and its nominal and conventional masses in
/// grams; a weight without a conventional mass has CmvInGrams null.
/// </summary>
public record WeightReference(WeightId Id, decimal NominalInGrams, decimal? CmvInGrams);
