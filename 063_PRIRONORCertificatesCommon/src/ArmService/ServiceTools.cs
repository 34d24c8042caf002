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
		[System.Runtime.Serialization.EnumMember] Lars3 = 10
	}
}
