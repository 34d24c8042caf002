using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValueObjects
{
    /// <summary>
    /// Version and id of each software part of the instrument.
    /// </summary>
    public sealed class MIDOptionsSoftware : ValueObject
    {
        public string SortwareVersionHMI { get; private set; }
        public string SortwareVersionLoadcell { get; private set; }
        public string SortwareVersionXRTCCore { get; private set; }
        public string SortwareVersionXupdater { get; private set; }
        public string SortwareVersionOctoCSM { get; private set; }
        public string SortwareIdHMI { get; private set; }
        public string SortwareIdLoadcell { get; private set; }
        public string SortwareIdXRTCCore { get; private set; }
        public string SortwareIdXupdater { get; private set; }
        public string SortwareIdOctoCSM { get; private set; }

        private MIDOptionsSoftware() { }

        internal static MIDOptionsSoftware Create(MidSoftwareCandidate candidate) =>
            candidate == null
                ? null
                : new MIDOptionsSoftware
                {
                    SortwareVersionHMI = candidate.SortwareVersionHMI,
                    SortwareVersionLoadcell = candidate.SortwareVersionLoadcell,
                    SortwareVersionXRTCCore = candidate.SortwareVersionXRTCCore,
                    SortwareVersionXupdater = candidate.SortwareVersionXupdater,
                    SortwareVersionOctoCSM = candidate.SortwareVersionOctoCSM,
                    SortwareIdHMI = candidate.SortwareIdHMI,
                    SortwareIdLoadcell = candidate.SortwareIdLoadcell,
                    SortwareIdXRTCCore = candidate.SortwareIdXRTCCore,
                    SortwareIdXupdater = candidate.SortwareIdXupdater,
                    SortwareIdOctoCSM = candidate.SortwareIdOctoCSM
                };

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return SortwareVersionHMI;
            yield return SortwareVersionLoadcell;
            yield return SortwareVersionXRTCCore;
            yield return SortwareVersionXupdater;
            yield return SortwareVersionOctoCSM;
            yield return SortwareIdHMI;
            yield return SortwareIdLoadcell;
            yield return SortwareIdXRTCCore;
            yield return SortwareIdXupdater;
            yield return SortwareIdOctoCSM;
        }
    }
}
