/*
 * Holds a tare vessel's id and optional description, checked when constructed: the id must be
 * non-empty and at most 25 characters, and a given description at most 50.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.EP.Domain.Setup.Impl
{
    public class TareVesselSetupInfo
    {
        public string Id { get; init; }

        public string Description { get; init; }

        public TareVesselSetupInfo(string id, string description)
        {
            Id = id.RequireArgument().NotNullOrEmpty().NotLongerThan(25);

            if (description != null)
            {
                Description = description.RequireArgument().NotLongerThan(50);
            }
        }
    }
}
