/*
 * Declares part of an internal partial class that holds a static instance of its own type and a
 * private static Get method, which returns the result of Load.
 */
using PRIRONOR.TD.Contracts.Entities;
using PRIRONOR.Certificates.Contracts;
using PRIRONOR.Certificates.Contracts.Logging;
using PRIRONOR.Certificates.Contracts.Processes;

namespace PRIRONOR.Certificates.Common.Processes.Impl {
    internal partial class WeightDetails {
        private static WeightDetails _current;

        private static WeightDetails Get() {
            return Load();
        }
    }
}
