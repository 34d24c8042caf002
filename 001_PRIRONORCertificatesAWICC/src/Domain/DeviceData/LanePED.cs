/*
 * Entry and exit values for a lane PED. At least one of the two must be non-empty, and each is run
 * through a digits-only check bounded by 0 and 6.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.DeviceData
{
    public class LanePED
    {
        public LanePED(string entry, string exit)
        {
            // Each Must rule looks at the other argument, so passing "" for entry and "123" for
            // exit succeeds, while two empty values fail both checks.
            Entry = entry.RequireArgument(nameof(entry))
                .Must(x => !string.IsNullOrEmpty(x) || !string.IsNullOrEmpty(exit))
                .DigitsOnly(0, 6)
                .GetValue();
            Exit = exit.RequireArgument(nameof(Exit))
                .Must(x => !string.IsNullOrEmpty(x) || !string.IsNullOrEmpty(entry))
                .DigitsOnly(0, 6)
                .GetValue();
        }

        public string Entry { get; }
        public string Exit { get; }
    }
}
