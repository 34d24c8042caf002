/*
 * One test setup: its type, Guid id, certificate stage and a pre-created list of points, which may
 * hold derived point types.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.EP.Models.Specification
{
    [System.Serializable]
    public class TestSetupSpec
    {
        public TestTypeSpec Type { get; set; }

        public Guid Id { get; set; }

        public CertificateStageSpec Stage { get; set; }

        public List<TestPointSetupSpec> TestPoints { get; } = new List<TestPointSetupSpec>();
    }
}
