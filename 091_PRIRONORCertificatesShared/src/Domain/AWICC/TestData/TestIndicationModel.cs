/*
 * Stores an ordered numeric indication for a test and notifies subscribers through
 * IndicationChanged each time SetIndication is called.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;


namespace PRIRONOR.Certificates.Shared.Domain.AWICC.TestData
{
    public class TestIndicationModel
    {
        public Guid Id { get; set; }

        public int OrderNo { get; set; }

        public Numeric? Indication { get; set; }

        public event EventHandler? IndicationChanged;

        public TestIndicationModel(Guid id)
        {
            Id = id.RequireArgument(nameof(Id), throwExceptions: true)
                .NotEmpty();
        }

        public void SetIndication(Numeric? value)
        {
            Indication = value;
            // The event fires even when the value is unchanged; assigning Indication directly
            // skips this notification.
            IndicationChanged?.Invoke(this, new EventArgs());
        }
    }
}
