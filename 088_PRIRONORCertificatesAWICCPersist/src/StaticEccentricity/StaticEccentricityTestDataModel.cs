/*
 * Pairs a static eccentricity test identifier with its completion flag.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.StaticEccentricity
{
    [Serializable]
    public class StaticEccentricityTestDataModel
    {
        public CertificateStaticTestIdDataModel? Id { get; set; }
        
        public bool IsCompleted { get; set; }
    }
}
