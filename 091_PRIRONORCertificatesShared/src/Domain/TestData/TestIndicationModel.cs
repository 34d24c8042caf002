/*
 * Holds one test indication reading with its identifier and order number, and tells subscribers
 * through IndicationChanged whenever the reading is replaced via SetIndication.
 */
using PRIRONOR.Certificates.Shared.Types;
using System;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.Shared.Domain.TestData
{
    public class TestIndicationModel
    {
        public Guid Id { get; set; }

        public int OrderNo { get; set; }

        public Numeric Indication { get; set; }

        public event EventHandler IndicationChanged;

        public TestIndicationModel(Guid id)
        {
            // An empty Guid is rejected here, so a newly constructed instance always has a
            // non-empty Id.
            Id = id
                .RequireArgument(nameof(Id))
                .NotEmpty();
        }

        public void SetIndication(Numeric value)
        {
            Indication = value;
            // Only SetIndication raises the event, even when the new value equals the old one;
            // assigning Indication directly raises nothing.
            IndicationChanged?.Invoke(this, new EventArgs());
        }
    }
}
