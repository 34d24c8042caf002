/*
 * Maps a CertificateStage to a CertPhase: AsFound and AsLeft map to the CertPhase values of the
 * same name.
 */
using System;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml
{
    internal static class AccXmlTestSetupHelper
    {
        #region Number stage/phase mapping
        internal static CertPhase MapStage(CertificateStage stage)
        {
            switch (stage)
            {
                case CertificateStage.AsFound:
                    return CertPhase.AsFound;
                case CertificateStage.AsLeft:
                    return CertPhase.AsLeft;
                // Any other value, including an undefined number cast to the enum, throws
                // NotSupportedException instead of guessing a phase.
                default:
                    throw new NotSupportedException($"Unsupported stage {stage}");
            }
        }
        #endregion

    }
}
