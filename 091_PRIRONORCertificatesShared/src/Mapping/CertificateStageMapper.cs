/*
 * Translates CertificateStages values to CertificateStage through a fixed dictionary passed to the
 * base mapper, pairing None, AsFound and AsLeft with the member of the same name in the other
 * enum.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.Shared.Mapping
{
    public class CertificateStageMapper : MapBasedEnumMapper<CertificateStages, CertificateStage>
    {
        public CertificateStageMapper()
        {
            SetMap(new Dictionary<CertificateStages, CertificateStage>
            {
                { CertificateStages.None, CertificateStage.None },
                { CertificateStages.AsFound, CertificateStage.AsFound },
                { CertificateStages.AsLeft, CertificateStage.AsLeft },
            });
        }
    }
}
