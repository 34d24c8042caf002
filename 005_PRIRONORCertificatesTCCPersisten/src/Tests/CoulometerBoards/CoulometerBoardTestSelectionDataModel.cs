namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests.CoulometerBoards
{
    /// <summary>
    /// This class represents the selection of the options for running Coulometer Board tests.
    /// </summary>
    public sealed class CoulometerBoardTestSelectionDataModel
    {
        /// <summary>
        /// Flags that choose which coulometer board tests run.
        /// </summary>
        public bool GeneratorInterfaceCalibration { get; set; }
        /// <summary>
        /// When set, the as-found stage is left out.
        /// </summary>
        public bool SkipAsFound { get; set; }
    }
}
