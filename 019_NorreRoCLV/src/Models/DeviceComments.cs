/*
 * Holds one boolean per inspection item, each set to true when that item did not meet
 * requirements. All of them default to false, so an untouched instance records no deficiency. No
 * member reads or depends on another, so they can be set in any order.
 */
namespace NorreRo.CLV.Models
{
	public class DeviceComments
	{
		public bool PortableUnitNotMeetsReq { get; set; }

		public bool LeversAdequateNotMeetsReq { get; set; }

		public bool DeviceProtectedNotMeetsReq { get; set; }

		public bool ApproachDepartNotMeetsReq { get; set; }

		public bool ScaleMarksNotMeetsReq { get; set; }

		public bool WordsSymbolsNotMeetsReq { get; set; }

		public bool ReturnToZeroNotMeetsReq { get; set; }

		public bool DisplayWorkingNotMeetsReq { get; set; }

		public bool DisplayIndicationNotMeetsReq { get; set; }

		public bool PositionedForCustomerNotMeetsReq {get; set;}

		public bool PrinterPresentNotMeetsReq { get; set; }

		public bool RegisterTapeNotMeetsReq { get; set; }

		public bool PrintNewTicketNotMeetsReq { get; set; }

		public bool ReceivingElementNotMeetsReq { get; set; }

		public bool DeviceInstalledNotMeetsReq { get; set; }

		public bool IntendedUseNotMeetsReq { get; set; }

		public bool TareWorkingNotMeetsReq { get; set; }

		public bool SleepModeNotMeetsReq { get; set; }

		public bool PrinterValuesNotMeetsRequirement { get; set; }
	}
}
