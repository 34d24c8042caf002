/*
 * Certificate delivery choices, Fax = 0 and Email = 1, each tagged with a LanguageResources key
 * for its extra description.
 */
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;
using System.Resources;

namespace NorreRo.CLV.Models
{
    public enum CertDelivery
    {
        [ExtraDescription("CertDelivery_Fax_0", typeof(LanguageResources))]
        Fax,
        [ExtraDescription("CertDelivery_Email_0", typeof(LanguageResources))]
        Email
    }
}
