using PRIRONOR.Certificates.Common.Models;
using System;
using System.ComponentModel;

namespace PRIRONOR.Certificates.DIM.Models.Specification
{
    [Serializable]
    public class DimensioningSpecificationData : SpecificationData
    {
        public DimensioningSpecificationData()
        {
            // Only the test configuration is preset here, with every test section on; the
            // customer, system and condition sections start null.
            TestConfigurationSpecification = TestConfigurationSpecificationData.InitializeDefaultConfiguration();
        }

        public TestConfigurationSpecificationData TestConfigurationSpecification { get; set; }

        public CustomerSpecificationData CustomerSpecification { get; set; }

        public bool SaveSelectedEquipmentForNextCertificate { get; set; }

        public SystemConditionSpecificationData SystemConditionSpecification { get; set; }

        public SystemSpecificationData SystemSpecification { get; set; }

        public override string Version => "1.0.0.0";

        public override void VerifyChanges(INotifyPropertyChanged viewModel)
        {
        }
    }
}
