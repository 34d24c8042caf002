/*
 * Top-level specification record for a dimensioning certificate, joining the test configuration,
 * customer, system condition and system sections, plus a flag to keep the selected equipment for
 * the next certificate.
 */
using System.ComponentModel;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Dimensioning.Model.Specification
{
	public class DimensioningSpecificationData : SpecificationData
	{
		public TestConfigurationSpecificationData TestConfigurationSpecification { get; set; }

		public CustomerSpecificationData CustomerSpecification { get; set; }

		public bool SaveSelectedEquipmentForNextCertificate { get; set; }

		public SystemConditionSpecificationData SystemCondictionSpecification { get; set; }

		public SystemSpecificationData SystemSpecification { get; set; }

		public override string Version
		{
			get { return "1.0.0.0"; }
		}

		public override void VerifyChanges(INotifyPropertyChanged viewModel)
		{
		}

		public DimensioningSpecificationData()
		{
			// Every new instance starts with the default test configuration, while the other
			// sections stay null until assigned.
			TestConfigurationSpecification = TestConfigurationSpecificationData.InitializeDefaultConfiguration();
		}
	}
}
