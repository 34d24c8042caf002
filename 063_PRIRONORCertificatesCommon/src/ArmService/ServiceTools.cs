namespace PRIRONOR.Certificates.Common.ArmService
{
	[System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContract(Name = "ServiceTools", Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
	public enum ServiceTools : int
	{
		[System.Runtime.Serialization.EnumMember] MiraCal = 1,
		[System.Runtime.Serialization.EnumMember] Lars2 = 2,
		[System.Runtime.Serialization.EnumMember] Insite = 3,
		[System.Runtime.Serialization.EnumMember] NorreRo = 4,
		[System.Runtime.Serialization.EnumMember] DSM = 5,
		[System.Runtime.Serialization.EnumMember] WinDataBack = 6,
		[System.Runtime.Serialization.EnumMember] RetailSuite = 7,
		[System.Runtime.Serialization.EnumMember] DocGenerator = 8,
		[System.Runtime.Serialization.EnumMember] GPSS = 9,
		[System.Runtime.Serialization.EnumMember] Lars3 = 10,
		// Tools the certificate modules and the settings name, numbered after the generated ones.
		[System.Runtime.Serialization.EnumMember] DSM_PST = 11,
		[System.Runtime.Serialization.EnumMember] AWICC = 12,
		Awicc = AWICC,
		[System.Runtime.Serialization.EnumMember] Titrator = 13,
		[System.Runtime.Serialization.EnumMember] MtCertEP = 14,
		[System.Runtime.Serialization.EnumMember] Btr = 15,
		[System.Runtime.Serialization.EnumMember] LAB = 16,
		[System.Runtime.Serialization.EnumMember] Micrologger = 17
	}
}
