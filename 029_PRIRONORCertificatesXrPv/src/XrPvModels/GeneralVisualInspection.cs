/*
 * Visual inspection answers for one certificate. Each check is a nullable PassFailOptions, so null
 * marks an unanswered item and Na marks one that does not apply; the certificate constructor
 * creates it empty.
 */
using System;
using PRIRONOR.Certificates.XrPv.XrPvEnums;

namespace PRIRONOR.Certificates.XrPv.XrPvModels
{
    [Serializable]
    public class GeneralVisualInspection
    {
        public PassFailOptions? DocumentationPresent { get; set; }
        public PassFailOptions? CabinetCondition { get; set; }
        public PassFailOptions? GasketsAndSeals { get; set; }
        public PassFailOptions? ScrewsAndFittings { get; set; }
        public PassFailOptions? DoorSeal { get; set; }
        public PassFailOptions? CableGlands { get; set; }
        public PassFailOptions? OtherExternalCables { get; set; }
        public PassFailOptions? CurtainCondition { get; set; }
        public PassFailOptions? BeltCondition { get; set; }
    }
}
