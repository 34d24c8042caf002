/*
 * Serializable data contract for one weighing lane, carrying its number, scale dimensions and
 * conveyors.
 */
using PRIRONOR.LARS.Contracts;

namespace PRIRONOR.TD.Contracts.Devices.AutomaticWeighing
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class Lane : object
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Number { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal ScaleLength { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal ScaleWidth { get; set; }

        /// <summary>
        /// With IsRequired false, a serialized lane may omit conveyors, leaving this array null
        /// after deserialization.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false)]
        public Conveyor[] Conveyors { get; set; }
    }
}
