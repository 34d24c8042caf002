namespace PRIRONOR.Certificates.AWICC.Domain.Context.MID.Candidates
{
    /// <summary> The MID options as the screen enters them: conformity, verifications and software. </summary>
    public class MIDOptionsCandidate
    {
        public MIDConformityCandidate Conformity { get; set; }
        public MidVerificationsCandidate Verifications { get; set; }
        public MidSoftwareCandidate Software { get; set; }
    }

    public class MIDConformityCandidate
    {
        public string MIDTechnicianNumber { get; set; }
        public string ApprovalNumber { get; set; }
        public bool PostalScale { get; set; }
        public int? YearOfManufacture { get; set; }
        public string MIDType { get; set; }
        public decimal? MinimumWeight { get; set; }
        public decimal? MaximumWeight { get; set; }
        public string WeighCell { get; set; }
        public decimal? MinWeighingCell { get; set; }
        public string TemperatureLimit { get; set; }
        public string PowerSupply { get; set; }
        public string Frequency { get; set; }
        public string AdditiveTare { get; set; }
        public decimal? TareValue { get; set; }
        public bool TareValueInUse { get; set; }
    }

    public class MidVerificationsCandidate
    {
        public string BeltSpeedOk { get; set; }
        public string PlatformDimensionOk { get; set; }
        public string OverloadTest { get; set; }
        public string InitialZeroSetting { get; set; }
        public string AutomaticZeroSetting { get; set; }
        public string SemiAutomaticZeroSetting { get; set; }
        public bool DesignChecks { get; set; }
        public bool TypeplateCompleted { get; set; }
        public bool InstrumentSealed { get; set; }
        public bool MIDAssessment { get; set; }
    }

    public class MidSoftwareCandidate
    {
        public string SortwareVersionHMI { get; set; }
        public string SortwareVersionLoadcell { get; set; }
        public string SortwareVersionXRTCCore { get; set; }
        public string SortwareVersionXupdater { get; set; }
        public string SortwareVersionOctoCSM { get; set; }
        public string SortwareIdHMI { get; set; }
        public string SortwareIdLoadcell { get; set; }
        public string SortwareIdXRTCCore { get; set; }
        public string SortwareIdXupdater { get; set; }
        public string SortwareIdOctoCSM { get; set; }
    }
}
