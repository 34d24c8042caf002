/*
 * Pairs CertificateStages None, AsFound, AsLeft and Both with the stored
 * Storage.Models.Common.CertificateStages members of the same names.
 */
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.ValueMap.EnumConverting;
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    public class CertificateStagesMapper :
             MapBasedEnumMapper<CertificateStages, Storage.Models.Common.CertificateStages>
    {
        /// <summary>
        /// Each read returns a newly built mapper.
        /// </summary>
        public static CertificateStagesMapper Instance => new CertificateStagesMapper();

        public CertificateStagesMapper()
        {
            // Both is listed as its own key with its own stored value rather than being formed
            // from AsFound and AsLeft here; the four stored values are all distinct.
            SetMap(new Dictionary<CertificateStages, Storage.Models.Common.CertificateStages>
            {
                [CertificateStages.None] = Storage.Models.Common.CertificateStages.None,
                [CertificateStages.AsFound] = Storage.Models.Common.CertificateStages.AsFound,
                [CertificateStages.AsLeft] = Storage.Models.Common.CertificateStages.AsLeft,
                [CertificateStages.Both] = Storage.Models.Common.CertificateStages.Both
            });
        }
    }
}
