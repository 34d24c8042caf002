/*
 * Record with settable id, equipment number and supplier; equality compares all three values.
 */
using System.CodeDom.Compiler;


namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates
{
	public record GeneratorInterfaceTesterCandidate()
	{
		public  long Id { get; set; }
		public string EquipmentNumber { get; set; }
		public string Supplier { get; set; }
	}
}
