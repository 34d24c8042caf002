/*
 * Test points for one lane and conveyor: a declared count and a list of position and value loads.
 * TestLoadList has no initializer, so it is null until set.
 */
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

public class SEOISpecData
{
    public int LaneNumber { get; set; }

    public int ConveyorNumber { get; set; }

    public int NumberOfTestPoints { get; set; }

    public Collection<SEOITestLoadSpecData> TestLoadList { get; set; }
}

public class SEOITestLoadSpecData
{
    public int Position { get; set; }

    public decimal Value { get; set; }
}
