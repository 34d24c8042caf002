/*
 * Flat read model of SEOI test spec data: lane, conveyor, number of test points and the test
 * loads, each a position with its value.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ReadModels
{
    public class SEOITestSpecDataReadModel
    {
        public int LaneNumber { get; set; }

        public int ConveyorNumber { get; set; }
        public int NumberOfTestPoints { get; set; }

        public IReadOnlyCollection<SEOITestLoadSpecDataReadModel> TestLoadList { get; set; }
    }

    public class SEOITestLoadSpecDataReadModel
    {
        public int Position { get; set; }
        public decimal Value { get; set; }
    }
}
