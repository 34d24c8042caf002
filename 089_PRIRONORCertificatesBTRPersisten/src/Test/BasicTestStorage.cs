/*
 * Groups the ordered points of one test under a Guid TestId. Points starts empty and, unlike the
 * init-only collections elsewhere, can be replaced.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.Test
{
    using System;
    using System.Collections.ObjectModel;

    [Serializable]
    public class BasicTestStorage
    {
        public Guid TestId { get; init; }

        public Collection<BasicTestPointStorage> Points { get; set; } =
            new Collection<BasicTestPointStorage>();
    }
}
