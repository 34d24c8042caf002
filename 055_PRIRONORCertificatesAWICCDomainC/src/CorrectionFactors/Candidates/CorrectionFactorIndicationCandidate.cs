using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Entities;
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Candidates
{
    /// <summary>
    /// Las indicaciones de factor de corrección son candidatos a los factores de corrección son el modelo que se pasa al factor de corrección <see cref="CorrectionFactorIndication"/>
    /// con todos los datos de entrada de la capa de presentación.
    /// </summary>
    public class CorrectionFactorIndicationCandidate
    {
        /// <summary>
        /// El identificador único de la indicación de factor de corrección.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Valor indicado.
        /// </summary>
        public decimal? Weight { get; set; }

        /// <summary>
        /// Factor de corrección indicado en la fase "As found".
        /// </summary>
        public decimal? AsFoundValue { get; set; }

        /// <summary>
        /// Factor de corrección sugerido por el POS basado en la diferencia de la indicación "UUT Weight".
        /// </summary>
        public decimal? RecommendedCorrectionFactor { get; set; }

        /// <summary>
        /// Factor de corrección indicado en la fase "As left".
        /// </summary>
        public decimal? AsLeftValue { get; set; }

        /// <summary>
        /// La fase de la indicación.
        /// </summary>
        public string CertificateStage { get; set; }

        /// <summary>
        /// El articulo de las calibraciones.
        /// </summary>
        public string ArticleId { get; set; }

        /// <summary>
        /// Indica si el campo 'AsLeft' es obligatorio o no.
        /// </summary>
        public bool AsLeftRequired { get; set; }

        /// <summary>
        /// Indica si la indicación cumple los requisitos para ser incluida en la matriz de factores.
        /// </summary>
        public bool IsMatchingMatrixIndication { get; set; }
    }
}
