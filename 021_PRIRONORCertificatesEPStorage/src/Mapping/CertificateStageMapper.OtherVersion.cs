/*
 * Pairs four CertificateStage members, Internal, Official, Undefined and Working, one to one with
 * the stored enum's members of the same names.
 */
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.ValueMap.EnumConverting;
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    /// <summary>
    /// Both type arguments are named CertificateStage; the Storage.Models.Common prefix picks the
    /// stored one, and the bare name is the source.
    /// </summary>
    public class CertificateStageMapper :
             MapBasedEnumMapper<CertificateStage, Storage.Models.Common.CertificateStage>
    {
        /// <summary>
        /// A new mapper, with a new dictionary, is built on every read.
        /// </summary>
        public static CertificateStageMapper Instance => new CertificateStageMapper();

        public CertificateStageMapper()
        {
            SetMap(new Dictionary<CertificateStage, Storage.Models.Common.CertificateStage>
            {
                [CertificateStage.Internal] = Storage.Models.Common.CertificateStage.Internal,
                [CertificateStage.Official] = Storage.Models.Common.CertificateStage.Official,
                [CertificateStage.Undefined] = Storage.Models.Common.CertificateStage.Undefined,
                [CertificateStage.Working] = Storage.Models.Common.CertificateStage.Working
            });
        }
    }
}
