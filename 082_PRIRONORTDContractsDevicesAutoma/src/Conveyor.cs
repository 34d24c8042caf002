namespace PRIRONOR.TD.Contracts.Devices.AutomaticWeighing
{
    /// <summary>
    /// One conveyor of a lane, with its weighing ranges; only members marked DataMember are
    /// serialized.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class Conveyor : object
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Number { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false)]
        public PRIRONOR.TD.Contracts.Devices.Enums.InstrumentType InstrumentType { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false)]
        public Range[] Ranges { get; set; }
    }
}
