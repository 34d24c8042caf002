using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.TD.Contracts.Devices.AutomaticWeighing
{
    /// <summary>
    /// The automatic weighing data of one device, as the device service returns it; only members
    /// marked DataMember are serialized.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class Device : object
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AutomaticWeighingType AutomaticWeighingType { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Class { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public MassUnitOfMeasure MassUnitOfMeasure { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public SpeedUnitOfMeasure SpeedUnitOfMeasure { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public LengthUnitOfMeasure LengthUnitOfMeasure { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false)]
        public Conveyor[] Conveyors { get; set; }

        /// <summary>The device's lanes (the product streams its conveyors carry).</summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false)]
        public Lane[] Lanes { get; set; }
    }
}
