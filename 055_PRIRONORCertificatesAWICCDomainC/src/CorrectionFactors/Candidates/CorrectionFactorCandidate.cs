using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Candidates
{
    /// <summary>
    /// El candidato a factor de corrección es el modelo que se pasa al <see cref="CorrectionFactorIndication"/> con todos los datos de entrada procedentes
    /// de la capa de presentación.
    /// </summary>
    public class CorrectionFactorCandidate
    {
        /// <summary>
        /// Lista de indicaciones de factor de corrección.
        /// </summary>
        public ReadOnlyCollection<CorrectionFactorIndicationCandidate> CorrectionFactorListItems { get; set; }

        /// <summary>
        /// Valor global del factor de correccion total de "As found" si existiese.
        /// </summary>
        public decimal? GlobalCorrectionFactorAsFound { get; set; }

        /// <summary>
        /// Valor global del factor de corrección total de “As left” si existiese.
        /// </summary>
        public decimal? GlobalCorrectionFactorAsLeft { get; set; }

        /// <summary>
        /// Código de verificación.
        /// </summary>
        public int? VerificationCode { get; set; }

        /// <summary>
        /// La cinta que se ha seleccionado
        /// </summary>
        public int ConveyorNumber { get; set; }

        /// <summary>
        /// La cuneta que se ha seleccionado
        /// </summary>
        public int LaneNumber { get; set; }
    }
}
