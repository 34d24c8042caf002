using System;
using System.Runtime.Serialization;

namespace PRIRONOR.Certificates.Common.ArmService
{
    /// <summary>
    /// A service provider's best measurement capability for the weights of one class: the
    /// relative uncertainty (coefficient) it reaches up to a maximum load.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class BestMeasurementCapability
    {
        [DataMember] public decimal Coefficient { get; set; }
        [DataMember] public decimal Maximum { get; set; }
        [DataMember] public BestMeasurementCapabilityWeightClass WeightClass { get; set; }
        [DataMember] public string ServiceProvider { get; set; }
    }

    /// <summary> The weight class a best measurement capability applies to. </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class BestMeasurementCapabilityWeightClass
    {
        [DataMember] public string Name { get; set; }
    }
}
