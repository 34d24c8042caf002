using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Dkd.ViewModels
{
    /// <summary>
    /// One weight of a set chosen for a test load, as the test screen lists it: its nominal value
    /// (in grams, as the registry holds it; the view shows it so) and the set it belongs to.
    /// </summary>
    public class WeightDetailViewModel
    {
        public WeightDetailViewModel(WeightEquipment.Detail detail, WeightEquipment weightSet)
        {
            Nominal = detail.Nominal?.Actual ?? 0;
            NominalUom = detail.NominalUom;
            Description = detail.Description;
            EquipmentNumber = weightSet.EquipmentNumber;
        }

        public double Nominal { get; }

        public string NominalUom { get; }

        public string Description { get; }

        /// <summary> The set the weight is taken from. </summary>
        public string EquipmentNumber { get; }
    }
}
