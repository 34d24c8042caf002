/*
 * Groups the MID options: conformity data, software identifiers, verification outcomes and the
 * test results.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.MID
{
    public class MIDOptionsDataModel
    {
        public MidOptionsConformityDataModel Conformity { get; set; }
        public MIDOptionsSoftwareDataModel Software { get; set; }
        public MIDOptionsVerificationsDataModel Verifications { get; set; }
        /// <summary>
        /// Each entry carries its own lane and conveyor numbers.
        /// </summary>
        public ReadOnlyCollection<MidTestDataModel> Tests { get; set; }
    }
}
