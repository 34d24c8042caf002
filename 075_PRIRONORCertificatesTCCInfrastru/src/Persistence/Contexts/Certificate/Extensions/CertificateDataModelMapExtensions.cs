using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using System;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.Extensions
{
    /// <summary>
    /// Extensions to map <see cref="TitratorCertificateMode" /> to and from <see cref="TitratorCertificateModeDataModel" />.
    /// </summary>
    public static class CertificateDataModelMapExtensions
    {
        /// <summary>
        /// Converts a domain model to its a data model
        /// </summary>
        /// <exception cref="ArgumentException">No valid conversion exists.</exception>
        public static TitratorCertificateModeDataModel ToDataModel(this TitratorCertificateMode mode)
        {
            switch (mode)
            {
                // Each mode has its stored form; an undefined cast throws below.
                case TitratorCertificateMode.Full: return TitratorCertificateModeDataModel.Full;
                case TitratorCertificateMode.Volumetric: return TitratorCertificateModeDataModel.Volumetric;
                case TitratorCertificateMode.Coulometric: return TitratorCertificateModeDataModel.Coulometric;
                default: throw new ArgumentException($"Invalid Titrator Certificate mode: {mode}");
            }
        }
    }
}
