namespace PRIRONOR.TD.Contracts.Devices.AutomaticWeighing
{
    /// <summary>
    /// One weighing range of a conveyor; only members marked DataMember are serialized.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class Range : object
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Number { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Capacity { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal DValue { get; set; }

        /// <summary>The verification scale interval e of the range.</summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false)]
        public decimal? E { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false)]
        public decimal? Resolution { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false)]
        public decimal? ResolutionHiRes { get; set; }
    }
}
