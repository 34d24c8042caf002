using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MID.Entities
{
    /// <summary>
    /// Type plate and approval data of the instrument as entered on the MID screen.
    /// </summary>
    public class MIDOptionsConformity
    {
        public string MIDTechnicianNumber { get; private set; }
        public ApprovalNumber ApprovalNumber { get; private set; }
        public bool PostalScale { get; private set; }
        public int? YearOfManufacture { get; private set; }
        public string MIDType { get; private set; }
        public decimal? MinimumWeight { get; private set; }
        public decimal? MaximumWeight { get; private set; }
        public string WeighCell { get; private set; }
        public decimal? MinWeighingCell { get; private set; }
        public TemperatureLimit TemperatureLimit { get; private set; }
        public PowerSupply PowerSupply { get; private set; }
        public Frequency Frequency { get; private set; }
        public string AdditiveTare { get; private set; }
        public decimal? TareValue { get; private set; }
        public bool TareValueInUse { get; private set; }

        private MIDOptionsConformity() { }

        /// <summary>
        /// An unknown temperature range is left unset; the in-use flag is the aggregate's, not the
        /// candidate's.
        /// </summary>
        internal static MIDOptionsConformity Create(MIDConformityCandidate candidate, bool tareValueInUse) =>
            candidate == null
                ? new MIDOptionsConformity { TareValueInUse = tareValueInUse }
                : new MIDOptionsConformity
                {
                    MIDTechnicianNumber = candidate.MIDTechnicianNumber,
                    ApprovalNumber = ApprovalNumber.Create(candidate.ApprovalNumber),
                    PostalScale = candidate.PostalScale,
                    YearOfManufacture = candidate.YearOfManufacture,
                    MIDType = candidate.MIDType,
                    MinimumWeight = candidate.MinimumWeight,
                    MaximumWeight = candidate.MaximumWeight,
                    WeighCell = candidate.WeighCell,
                    MinWeighingCell = candidate.MinWeighingCell,
                    TemperatureLimit = ValueObjects.TemperatureLimit.Create(candidate.TemperatureLimit).Match(t => t, _ => null),
                    PowerSupply = PowerSupply.Create(candidate.PowerSupply),
                    Frequency = Frequency.Create(candidate.Frequency),
                    AdditiveTare = candidate.AdditiveTare,
                    TareValue = candidate.TareValue,
                    TareValueInUse = tareValueInUse
                };

        internal MIDOptionsConformity InUse()
        {
            var copy = (MIDOptionsConformity)MemberwiseClone();
            copy.TareValueInUse = true;
            return copy;
        }
    }
}
