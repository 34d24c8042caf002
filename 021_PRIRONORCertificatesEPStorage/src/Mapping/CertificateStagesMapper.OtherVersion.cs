/*
 * Pairs the plural CertificateStages enum with the stored Storage.Models.Common.CertificateStages,
 * matching Internal, Official, Undefined and Working by name.
 */
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.ValueMap.EnumConverting;
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    /// <summary>
    /// Derives from MapBasedEnumMapper, so this type supplies only its pairs, through SetMap in the
    /// constructor.
    /// </summary>
    public class CertificateStagesMapper :
             MapBasedEnumMapper<CertificateStages, Storage.Models.Common.CertificateStages>
    {
        public static CertificateStagesMapper Instance => new CertificateStagesMapper();

        public CertificateStagesMapper()
        {
            // A new enum member needs its own line here; with indexer initializers a duplicated
            // key overwrites the earlier one without error.
            SetMap(new Dictionary<CertificateStages, Storage.Models.Common.CertificateStages>
            {
                [CertificateStages.Internal] = Storage.Models.Common.CertificateStages.Internal,
                [CertificateStages.Official] = Storage.Models.Common.CertificateStages.Official,
                [CertificateStages.Undefined] = Storage.Models.Common.CertificateStages.Undefined,
                [CertificateStages.Working] = Storage.Models.Common.CertificateStages.Working
            });
        }
    }
}
