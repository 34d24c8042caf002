/*
 * Bit flags for certificate remarks. Each value is a distinct power of two, so several remarks fit
 * in one value: AirDrafts | EquipCondGood is 66. No member has the value zero.
 */
using System;

namespace PRIRONOR.Certificates.EP.Domain
{
	[Flags]
	public enum Remarks
	{
		ReducedCalibRange = 1,
		AirDrafts = 2,
		TableOrEnvInstable = 4,
		BalanceIntegratedOtherEquip = 8,

		FACT_Activated = 16,
		ValueOfBuiltWeightAdjusted = 32,
		EquipCondGood = 64,
		EquipCondFair = 128,
		EquipCondPoor = 256,
		CalibAfterInstall = 512,
		CalibAfterRepair = 1024,
		CalibInMT = 2048,
		LegalVerif = 4096,
		ReviewNecessary = 8192,
		NextCalibCustomerProc = 16384,
		QualityControlOfMT = 32768,
		IndicationOscillations = 65536
	}
}
