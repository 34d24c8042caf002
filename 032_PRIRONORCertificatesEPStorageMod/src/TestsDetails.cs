/*
 * Collects what was tested: display details, the test types and stages performed, the as-found and
 * as-left executions and the selected weight sets. It also holds a UseCmv flag and an imported
 * certificate id.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using PRIRONOR.Certificates.EP.Storage.Models.Common;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class TestsDetails
    {
        public bool UseCmv { get; set; }

        public string ImportedCertId { get; set; }

        public DisplayDetails Display { get; set; }

        public TestTypes TestsPerformed { get; set; }

        public CertificateStages StagesPerformed { get; set; }

        public TestExecution AsFound { get; set; }

        public TestExecution AsLeft { get; set; }

        /// <summary>
        /// Starts empty, so weight sets can be added without a null check.
        /// </summary>
        public Collection<WeightSet> SelectedWeightSets { get; set; } = new();
    }
}
