using System;
using NorreRo.Common.Domain.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects
{
    /// <summary>
    /// The stage the certificate is in: a new certificate starts with the AsFound tests, or with
    /// the AsLeft tests when the device skips AsFound.
    /// </summary>
    public class CertificateStageTransitions
    {
        protected CertificateStageTransitions(CertificateStage current) =>
            Current = current ?? throw new ArgumentNullException(nameof(current));

        public CertificateStage Current { get; protected set; }

        public static CertificateStageTransitions Start(bool skipAsFound) =>
            new(skipAsFound ? CertificateStage.AsLeft : CertificateStage.AsFound);
    }

    /// <summary>
    /// The stage of a stored certificate, as it was saved.
    /// </summary>
    public sealed class ReloadFromStageTransitions : CertificateStageTransitions
    {
        public ReloadFromStageTransitions(CertificateStage current) : base(current) { }
    }
}
