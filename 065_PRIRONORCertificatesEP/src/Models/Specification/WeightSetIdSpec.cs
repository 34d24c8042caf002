/*
 * References a selected weight set by its EquipNo string only.
 */
namespace PRIRONOR.Certificates.EP.Models.Specification
{
    [System.Serializable]
    public class WeightSetIdSpec
    {
        public string EquipNo { get; set; }
    }
}
