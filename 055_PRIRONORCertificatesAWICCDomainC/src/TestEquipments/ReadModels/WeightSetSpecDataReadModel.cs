/*
 * Carries only the number of a weight set.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ReadModels;

public sealed class WeightSetSpecDataReadModel
{
    public string Number { get; set; }
}
